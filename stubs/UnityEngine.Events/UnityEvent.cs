// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners (AddListener, not copied by
// Instantiate) and persistent ones (wired as a scene would, copied and retargeted by Instantiate).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    /// <summary>
    /// Unity also has UnityEvent with three and four arguments; here events stop at two, so this
    /// delegate has no event to match.
    /// </summary>
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>A listener set as in a scene: a target object, a method and an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal MethodInfo method;
        [SerializeField] internal object[] arguments;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();
        readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            // Drops only the first equal delegate; Unity's RemoveListener removes every runtime
            // listener with the same target and method.
            calls.Remove(call);
        }

        /// <summary>Removes the runtime listeners; persistent ones stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        internal void AddPersistent(Object target, MethodInfo method, object[] arguments)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        protected void InvokeAll(object[] args)
        {
            try
            {
                foreach (var call in persistentCalls.ToArray())
                {
                    if (call.target == null)
                    {
                        continue;
                    }
                    // No call state is kept, so each persistent call with a live target runs;
                    // Unity skips calls set to Off and, outside play mode, runtime-only ones.
                    call.method.Invoke(call.target, call.arguments ?? args);
                }
                foreach (var call in calls.ToArray())
                {
                    call.DynamicInvoke(args);
                }
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
    }
}

namespace UnityEditor.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>Stand-in for the editor's tool that wires a scene's event listeners (used by the start's scene builders).</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent(Target(call), call.Method, null);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistent(Target(call), call.Method, null);
        }

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument)
        {
            unityEvent.AddPersistent(Target(call), call.Method, new object[] { argument });
        }

        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument)
        {
            unityEvent.AddPersistent(Target(call), call.Method, new object[] { argument });
        }

        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object
        {
            unityEvent.AddPersistent(Target(call), call.Method, new object[] { argument });
        }

        static Object Target(Delegate call)
        {
            if (call.Target is Object target)
            {
                return target;
            }
            throw new System.ArgumentException("A persistent listener needs a method of a scene object.");
        }
    }
}
