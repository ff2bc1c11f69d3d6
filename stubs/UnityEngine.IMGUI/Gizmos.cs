// Stand-in for Unity's editor Gizmos: there is no scene view here, so drawing does nothing.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
