// Stand-in for the publisher SDK Albeza's cross-promotion thumbnail (a native overlay): there is
// no overlay here, so each call is written to the log.
using System.Globalization;
using UnityEngine;

namespace Albeza.UI.CrossPromo
{
    public static class Thumbnail
    {
        public static void Preload(bool show)
        {
            Debug.Log("CrossPromo.Thumbnail: preload (show " + show + ")");
        }

        public static void Refresh()
        {
            Debug.Log("CrossPromo.Thumbnail: refresh");
        }

        public static void Hide()
        {
            Debug.Log("CrossPromo.Thumbnail: hide");
        }

        /// <summary>
        /// Position and size are fractions of the screen; rotation is in degrees.
        /// </summary>
        public static void Show(float x, float y, float width, float height, float rotation)
        {
            Debug.Log(string.Format(CultureInfo.InvariantCulture,
                "CrossPromo.Thumbnail: show at ({0}, {1}) size ({2}, {3}) rotation {4}", x, y, width, height, rotation));
        }
    }
}
