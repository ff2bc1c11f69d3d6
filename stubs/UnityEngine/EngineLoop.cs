// Stand-in for the Unity engine's player loop: runs frames at a fixed step, completes scene loads,
// sends the messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// resumes coroutines and applies Destroy at the end of each frame. The start program drives it.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        public enum Phase { Physics, AfterUpdate, Render, EndOfFrame }

        public const float FrameTime = 1f / 30f;

        static readonly Dictionary<Phase, List<KeyValuePair<int, Action>>> hooks = new Dictionary<Phase, List<KeyValuePair<int, Action>>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<string> log = new List<string>();
        static readonly List<string> errors = new List<string>();
        internal static int suspendMessages;
        internal static int buildingAsset;

        /// <summary>Every line the game logged, newest last (the latest few thousand).</summary>
        public static IReadOnlyList<string> Log => log;
        /// <summary>Errors and exceptions raised while running messages.</summary>
        public static IReadOnlyList<string> Errors => errors;
        /// <summary>Raised when a new start clears the world, for stand-ins that keep state of their own.</summary>
        public static event Action WorldStarted;

        /// <summary>Also write each log line to standard error.</summary>
        public static bool EchoLog = true;

        public static void Register(Phase phase, int order, Action action)
        {
            if (!hooks.TryGetValue(phase, out var list))
            {
                list = new List<KeyValuePair<int, Action>>();
                hooks[phase] = list;
            }
            list.Add(new KeyValuePair<int, Action>(order, action));
            list.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        public static void RegisterResource(string path, Func<Object> build)
        {
            resourceBuilders[path] = build;
        }

        internal static void BuildScene(string name)
        {
            sceneBuilders[name]();
        }

        public static bool HasScene(string name)
        {
            return name != null && sceneBuilders.ContainsKey(name);
        }

        /// <summary>Builds an asset (a prefab): objects made inside are outside every scene and get no messages.</summary>
        public static T Asset<T>(Func<T> build)
        {
            buildingAsset++;
            suspendMessages++;
            try
            {
                return build();
            }
            finally
            {
                suspendMessages--;
                buildingAsset--;
            }
        }

        internal static Object LoadResource(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (resourceCache.TryGetValue(path, out var cached))
            {
                return cached;
            }
            if (!resourceBuilders.TryGetValue(path, out var build))
            {
                return null;
            }
            var asset = Asset(build);
            resourceCache[path] = asset;
            return asset;
        }

        /// <summary>Clears the world: every object, scene, cached resource, the time and the prefs.</summary>
        public static void Start(string dataPath, int seed)
        {
            foreach (var scene in new List<SceneData>(SceneManager.scenes))
            {
                SceneManager.Unload(scene);
            }
            foreach (var go in new List<GameObject>(GameObject.all))
            {
                Object.DestroyNow(go);
            }
            SceneManager.Reset();
            resourceCache.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            behaviours.Clear();
            log.Clear();
            errors.Clear();
            Time.Reset();
            Input.Reset();
            Random.InitState(seed);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
            WorldStarted?.Invoke();
        }

        /// <summary>Runs one frame; input (a touch) is handled before the behaviours' Update, as the event system does.</summary>
        public static void Step(Action input = null)
        {
            SceneManager.ProcessPending();
            // Each frame moves the time on by exactly FrameTime. In Unity the frame time follows
            // the real time each frame took.
            Time.Advance(FrameTime);
            // Physics hooks run exactly once per frame here, and no FixedUpdate message is ever
            // sent. Unity runs its fixed step zero or more times per frame, depending on how much
            // time has passed, and calls FixedUpdate each time.
            RunHooks(Phase.Physics);
            if (input != null)
            {
                Guard(input);
            }

            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (var b in snapshot)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.Call("Update");
                }
            }
            Coroutine.ResumeAll();
            RunHooks(Phase.AfterUpdate);
            foreach (var b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.Call("LateUpdate");
                }
            }
            RunHooks(Phase.Render);
            foreach (var b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled)
                {
                    // OnGUI is called once per frame here. Unity calls it at least twice a frame,
                    // once for layout and once for repaint, and again for each input event.
                    b.Call("OnGUI");
                }
            }
            RunHooks(Phase.EndOfFrame);
            // Objects passed to Destroy are removed only after the render hooks and OnGUI have
            // run. Unity destroys them after the current Update loop but before rendering, so here
            // they are still present for the render hooks and OnGUI.
            FlushDestroyed();
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var pending = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in pending)
                {
                    Object.DestroyNow(o);
                }
            }
        }

        static void RunHooks(Phase phase)
        {
            if (!hooks.TryGetValue(phase, out var list))
            {
                return;
            }
            foreach (var hook in list.ToArray())
            {
                Guard(hook.Value);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

        internal static void ReportException(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            errors.Add(text);
            Write("[Exception] " + text);
        }

        internal static void Write(string line)
        {
            log.Add(line);
            if (log.Count > 5000)
            {
                log.RemoveRange(0, 1000);
            }
            if (EchoLog)
            {
                Console.Error.WriteLine(line);
            }
        }

        internal static void Error(string line)
        {
            errors.Add(line);
            Write("[Error] " + line);
        }

        internal static void Activate(GameObject go)
        {
            if (suspendMessages > 0 || go.isAsset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        if (b is MonoBehaviour mb)
                        {
                            behaviours.Add(mb);
                        }
                        b.Call("Awake");
                    }
                    if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy && !b.destroyed)
                    {
                        b.enableSent = true;
                        b.Call("OnEnable");
                    }
                }
            }
            foreach (var child in go.transform.ChildArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enableSent)
                {
                    b.enableSent = false;
                    b.Call("OnDisable");
                }
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                }
            }
            foreach (var child in go.transform.ChildArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }
    }
}
