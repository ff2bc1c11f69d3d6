// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the owner object, lookups, the
// enabled switch, message dispatch by name and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return owner.tag == value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName) => owner.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);

        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (messageCache.TryGetValue(key, out var cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>Sends a message: runs the method of that name if the type has one; an exception is logged, as Unity does.</summary>
        internal void Call(string message, object arg = null)
        {
            var method = FindMessage(GetType(), message, arg == null ? 0 : 1);
            if (method == null && arg != null)
            {
                method = FindMessage(GetType(), message, 0);
                arg = null;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(this, arg == null ? null : new[] { arg });
                // Here a coroutine is started for any message whose method returns an IEnumerator.
                // Unity allows this only for some messages, such as Start; Update, LateUpdate and
                // OnGUI cannot be coroutines there.
                if (result is IEnumerator routine && this is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                EngineLoop.ReportException(e);
            }
        }
    }

    public partial class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (!awoken || owner == null || !owner.activeInHierarchy)
                {
                    return;
                }
                if (value && !enableSent)
                {
                    enableSent = true;
                    Call("OnEnable");
                }
                else if (!value && enableSent)
                {
                    enableSent = false;
                    Call("OnDisable");
                }
            }
        }

        internal bool EnabledSilently
        {
            set { enabledField = value; }
        }

        public bool isActiveAndEnabled => enabledField && owner != null && !destroyed && owner.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, routine);
        }
    }
}
