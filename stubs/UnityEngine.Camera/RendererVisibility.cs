// Stand-in for Unity's renderer visibility messages: each frame (EngineLoop Render phase) every
// enabled Renderer on an active object whose position enters or leaves the main camera's viewport
// gets OnBecameVisible or OnBecameInvisible sent to its GameObject, and isVisible follows. A
// renderer starts invisible.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class RendererVisibility
    {
        [ModuleInitializer]
        internal static void Register()
        {
            EngineLoop.Register(EngineLoop.Phase.Render, 0, Check);
        }

        private static void Check()
        {
            Camera camera = Camera.main;
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                if (renderer == null || !renderer.enabled || !renderer.gameObject.activeInHierarchy)
                {
                    continue;
                }

                bool visible = false;
                if (camera != null)
                {
                    Vector3 point = camera.WorldToViewportPoint(renderer.transform.position);
                    visible = point.z > 0f && point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
                }

                if (visible != renderer.isVisible)
                {
                    renderer.isVisible = visible;
                    renderer.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }
    }
}
