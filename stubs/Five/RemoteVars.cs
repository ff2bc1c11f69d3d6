// Stand-in for the studio framework Five's RemoteVars (remote config): the remote service can't be
// had, so the values come from RemoteVars.json, a settings file shipped beside the start program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Five
{
    /// <summary>
    /// Reads values as { "group": { "key": value } } from RemoteVars.json in
    /// System.AppContext.BaseDirectory, converted with the invariant culture. A RemoteVars.json in
    /// the start's data folder overrides the values it names, as the service may send a player
    /// other values. A missing group or key reads as the type's default and is logged.
    /// </summary>
    public static class RemoteVars
    {
        public const string FileName = "RemoteVars.json";

        private static Dictionary<string, Dictionary<string, string>> values;
        private static string loadedFor;

        public static T Get<T>(string group, string key)
        {
            Load();

            Dictionary<string, string> groupValues;
            string text;
            if (group == null || key == null
                || !values.TryGetValue(group, out groupValues)
                || !groupValues.TryGetValue(key, out text))
            {
                Debug.LogWarning("RemoteVars: no value for " + group + "/" + key);
                return default(T);
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }

            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        private static void Load()
        {
            if (values != null && loadedFor == Application.persistentDataPath)
            {
                return;
            }

            values = new Dictionary<string, Dictionary<string, string>>();
            loadedFor = Application.persistentDataPath;
            string path = Path.Combine(AppContext.BaseDirectory, FileName);
            if (!File.Exists(path))
            {
                Debug.LogWarning("RemoteVars: " + path + " not found");
                return;
            }
            Read(path);
            string overrides = Path.Combine(Application.persistentDataPath, FileName);
            if (File.Exists(overrides))
            {
                Read(overrides);
            }
        }

        private static void Read(string path)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty group in document.RootElement.EnumerateObject())
                {
                    if (!values.TryGetValue(group.Name, out var groupValues))
                    {
                        groupValues = new Dictionary<string, string>();
                        values[group.Name] = groupValues;
                    }
                    foreach (JsonProperty entry in group.Value.EnumerateObject())
                    {
                        groupValues[entry.Name] = entry.Value.ValueKind == JsonValueKind.String
                            ? entry.Value.GetString()
                            : entry.Value.GetRawText();
                    }
                }
            }
        }
    }
}
