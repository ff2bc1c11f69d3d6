// Stand-in for UnityEngine.GameObject: components, active state, layer, tag and its scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal SceneData sceneData;
        Transform cachedTransform;

        /// <summary>
        /// Any int is stored here unchecked, unlike Unity, which accepts only layers 0 to 31 and
        /// logs an error for any other value.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned, unlike Unity, which throws when the tag is not defined in
        /// the project; so CompareTag here simply compares strings.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            if (EngineLoop.buildingAsset > 0)
            {
                isAsset = true;
            }
            else
            {
                sceneData = SceneManager.SceneForNewObjects();
                sceneData?.roots.Add(this);
            }
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            cachedTransform = rect ? new RectTransform() : new Transform();
            Attach(cachedTransform);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        /// <summary>Used by Instantiate: a bare object whose components are added by the cloner.</summary>
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            all.Add(this);
            isAsset = asset;
            if (!asset)
            {
                sceneData = SceneManager.SceneForNewObjects();
                sceneData?.roots.Add(this);
            }
            cachedTransform = rect ? new RectTransform() : new Transform();
            Attach(cachedTransform);
        }

        public Transform transform => cachedTransform;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfField || destroyed)
                {
                    return false;
                }
                var parent = cachedTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => new Scene(sceneData);

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            if (isAsset || sceneData == null)
            {
                return;
            }
            if (!wasActive && activeInHierarchy)
            {
                EngineLoop.Activate(this);
            }
            else if (wasActive && !activeInHierarchy)
            {
                EngineLoop.Deactivate(this);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        /// <summary>
        /// The name is matched whole against each object's own name in creation order, so a path
        /// such as "Parent/Child" finds nothing here, unlike Unity, which follows slash-separated
        /// paths through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in all)
            {
                if (!go.isAsset && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null && !typeof(Transform).IsAssignableFrom(needed))
                    {
                        AddComponent(needed);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is Behaviour && !isAsset && sceneData != null && activeInHierarchy)
            {
                EngineLoop.Activate(this);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        internal void RemoveComponent(Component component)
        {
            if (component is Behaviour b && b.awoken)
            {
                if (b.enableSent)
                {
                    b.enableSent = false;
                    b.Call("OnDisable");
                }
                b.Call("OnDestroy");
            }
            if (component is MonoBehaviour mb)
            {
                Coroutine.StopAll(mb);
                EngineLoop.behaviours.Remove(mb);
            }
            components.Remove(component);
            component.destroyed = true;
        }

        internal void DestroyHierarchy()
        {
            if (destroyed)
            {
                return;
            }
            foreach (var child in cachedTransform.ChildArray())
            {
                child.gameObject.DestroyHierarchy();
            }
            bool wasActive = activeInHierarchy && !isAsset && sceneData != null;
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enableSent && wasActive)
                    {
                        b.enableSent = false;
                        b.Call("OnDisable");
                    }
                    b.Call("OnDestroy");
                }
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                    EngineLoop.behaviours.Remove(mb);
                }
                c.destroyed = true;
            }
            cachedTransform.DetachFromParent();
            sceneData?.roots.Remove(this);
            all.Remove(this);
            destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Searches this object and, depth first, its children that are active themselves (all with includeInactive).</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (var child in cachedTransform.ChildArray())
            {
                if (!includeInactive && !child.gameObject.activeSelf)
                {
                    continue;
                }
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (var child in cachedTransform.ChildArray())
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = cachedTransform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            // This overload and the next pass DontRequireReceiver, unlike Unity, where omitting
            // the options means RequireReceiver.
            SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Calls the method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed && b.awoken)
                {
                    if (value == null)
                    {
                        b.Call(methodName);
                    }
                    else
                    {
                        b.Call(methodName, value);
                    }
                }
            }
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
