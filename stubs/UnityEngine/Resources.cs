// Stand-in for UnityEngine.Resources: a path gives what the start registered for it (prefabs built
// in code, blank sprites, textures and clips), else null.
using System;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return EngineLoop.LoadResource(path) as T;
        }

        public static Object Load(string path)
        {
            return EngineLoop.LoadResource(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = EngineLoop.LoadResource(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
