// Stand-in for the studio framework Five's SecurePrefs: typed saved values kept in
// UnityEngine.PlayerPrefs (not encrypted here).
using System.Globalization;
using UnityEngine;

namespace Five
{
    /// <summary>
    /// Every value is stored as an invariant-culture string, so a value written as one type reads
    /// back as another (SetInt then GetFloat, SetBool then GetInt). A missing key reads "", 0 or
    /// false. Add returns the new value.
    /// </summary>
    public static class SecurePrefs
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty) ?? string.Empty;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return (int)ReadNumber(key);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetString(key, value.ToString(Invariant));
        }

        public static int AddInt(string key, int amount)
        {
            int value = GetInt(key) + amount;
            SetInt(key, value);
            return value;
        }

        public static long GetLong(string key)
        {
            string text = GetString(key);
            long value;
            if (long.TryParse(text, NumberStyles.Integer, Invariant, out value))
            {
                return value;
            }

            return (long)ReadNumber(key);
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(Invariant));
        }

        public static long AddLong(string key, long amount)
        {
            long value = GetLong(key) + amount;
            SetLong(key, value);
            return value;
        }

        public static float GetFloat(string key)
        {
            return (float)ReadNumber(key);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetString(key, value.ToString("R", Invariant));
        }

        public static bool GetBool(string key)
        {
            string text = GetString(key);
            bool value;
            if (bool.TryParse(text, out value))
            {
                return value;
            }

            return ReadNumber(key) != 0d;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value ? "1" : "0");
        }

        /// <summary>
        /// The stored text as a number; 0 when missing or not a number.
        /// </summary>
        private static double ReadNumber(string key)
        {
            string text = GetString(key);
            double value;
            if (double.TryParse(text, NumberStyles.Float, Invariant, out value))
            {
                return value;
            }

            if (bool.TryParse(text, out bool isTrue))
            {
                return isTrue ? 1d : 0d;
            }

            return 0d;
        }
    }
}
