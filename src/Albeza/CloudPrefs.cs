/*
 * Offers a static key-value preference API for strings, longs, floats and byte arrays. As written,
 * each setter ignores its arguments, each getter returns a default value, Synchronize returns
 * false and Clear has no effect.
 */
using UnityEngine;

namespace Albeza
{
    public static class CloudPrefs
    {
        public static void SetString(string key, string value)
        { }

        public static string GetString()
        {
            return string.Empty;
        }

        public static void SetLong(string key, long value)
        { }

        public static long GetLong()
        {
            return 0L;
        }

        public static void SetFloat(string key, float value)
        { }

        public static float GetFloat()
        {
            return 0f;
        }

        public static void SetBytes(string key, byte[] value)
        { }

        /// <summary>
        /// Callers receive null here rather than an empty array.
        /// </summary>
        public static byte[] GetBytes(string key)
        {
            return null;
        }

        public static bool Synchronize()
        {
            return false;
        }

        public static void Clear()
        { }
	}
}
