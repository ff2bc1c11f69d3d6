// Stand-in for the studio framework Five's extension methods: number display strings, Vector3 to
// Vector2, and setting a layer on a whole hierarchy.
using System.Globalization;
using UnityEngine;

namespace Five
{
    public static class Extensions
    {
        /// <summary>
        /// Thousands-separated display string, e.g. 12345 gives "12,345".
        /// </summary>
        public static string Format(this int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Thousands-separated display string, e.g. 1234567 gives "1,234,567".
        /// </summary>
        public static string Format(this long value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Thousands-separated display string with at most two decimals, e.g. 1234.5 gives
        /// "1,234.5" and 3 gives "3".
        /// </summary>
        public static string Format(this float value)
        {
            return value.ToString("#,0.##", CultureInfo.InvariantCulture);
        }

        public static Vector2 ToVector2(this Vector3 value)
        {
            return new Vector2(value.x, value.y);
        }

        /// <summary>
        /// Sets the layer of the object and of every object below it.
        /// </summary>
        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;

            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetLayerRecursively(layer);
            }
        }
    }
}
