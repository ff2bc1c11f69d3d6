// Stand-in for UnityEngine.PlayerPrefs: typed values kept in a file (prefs.json) in the start's data
// folder, written by Save, so progress survives a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        class Entry
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        static Dictionary<string, Entry> values = new Dictionary<string, Entry>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void Reload()
        {
            values = new Dictionary<string, Entry>();
            if (File.Exists(FilePath))
            {
                values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(FilePath)) ?? values;
            }
        }

        /// <summary>
        /// Only this call writes the file, and Reload replaces the in-memory values with the file's
        /// contents, dropping unsaved sets, unlike Unity, which also writes prefs on application
        /// quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out var e) && e.Type == "int" ? int.Parse(e.Value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out var e) && e.Type == "float" ? float.Parse(e.Value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out var e) && e.Type == "string" ? e.Value : defaultValue;
        }

        static void Set(string key, string type, string value)
        {
            values[key] = new Entry { Type = type, Value = value };
        }
    }
}
