// Stand-in for UnityEngine.SceneManagement: a scene is built by the start's builder of that name.
// LoadScene completes on the next frame; Single mode unloads the others; UnloadSceneAsync destroys
// that scene's objects; objects made at run time join the active scene (the first loaded one).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal string name;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public partial struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        public int rootCount => data?.roots.Count ?? 0;
        public int handle => data?.handle ?? 0;

        public bool IsValid() => data != null;

        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.ToArray();

        public bool Equals(Scene other) => data == other.data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
    }

    public static partial class SceneManager
    {
        class Pending
        {
            public string name;
            public LoadSceneMode mode;
            public bool unload;
            public AsyncOperation operation;
        }

        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<Pending> pending = new List<Pending>();
        static SceneData active;
        static SceneData building;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => scenes.Count;

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            active = null;
            building = null;
        }

        internal static SceneData SceneForNewObjects()
        {
            return building ?? active;
        }

        public static Scene GetSceneAt(int index) => new Scene(scenes[index]);

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in scenes)
            {
                if (s.name == name)
                {
                    return new Scene(s);
                }
            }
            return default;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, false);
        }

        /// <summary>
        /// The last loaded scene can be unloaded here; Unity refuses that with a warning and
        /// returns null.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (!GetSceneByName(sceneName).IsValid() && !pending.Exists(p => !p.unload && p.name == sceneName))
            {
                Debug.LogWarning("Scene to unload is not loaded: " + sceneName);
                return null;
            }
            return Queue(sceneName, LoadSceneMode.Additive, true);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return scene.IsValid() ? UnloadSceneAsync(scene.name) : null;
        }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode, bool unload)
        {
            if (!unload && !EngineLoop.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new Pending { name = sceneName, mode = mode, unload = unload, operation = op });
            return op;
        }

        /// <summary>Completes the loads and unloads asked for since the last frame, in order.</summary>
        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var next = pending[0];
                pending.RemoveAt(0);
                if (next.unload)
                {
                    var data = GetSceneByName(next.name).data;
                    if (data != null)
                    {
                        Unload(data);
                    }
                }
                else
                {
                    Load(next.name, next.mode);
                }
                next.operation.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var old in scenes.ToArray())
                {
                    Unload(old);
                }
            }
            var data = new SceneData { name = name };
            scenes.Add(data);
            if (active == null)
            {
                active = data;
            }
            building = data;
            EngineLoop.suspendMessages++;
            try
            {
                EngineLoop.BuildScene(name);
            }
            finally
            {
                EngineLoop.suspendMessages--;
                building = null;
            }
            data.isLoaded = true;
            foreach (var root in data.roots.ToArray())
            {
                EngineLoop.Activate(root);
            }
            sceneLoaded?.Invoke(new Scene(data), mode);
        }

        /// <summary>
        /// No sceneUnloaded event is raised here, unlike Unity's SceneManager.
        /// </summary>
        internal static void Unload(SceneData data)
        {
            data.isLoaded = false;
            scenes.Remove(data);
            if (active == data)
            {
                active = scenes.Count > 0 ? scenes[0] : null;
            }
            foreach (var root in data.roots.ToArray())
            {
                Object.DestroyNow(root);
            }
        }
    }
}
