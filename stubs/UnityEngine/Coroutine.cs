// Stand-in for Unity's coroutines and yield instructions: null waits a frame, WaitForSeconds waits
// game time, a nested IEnumerator or Coroutine runs to its end, a CustomYieldInstruction waits
// while keepWaiting, an AsyncOperation waits until done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        readonly IEnumerator first;
        object waitingOn;
        float resumeAt;
        int yieldFrame;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            first = routine;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.Advance();
            if (!co.done)
            {
                EngineLoop.coroutines.Add(co);
            }
            return co;
        }

        internal void Stop()
        {
            done = true;
            EngineLoop.coroutines.Remove(this);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in EngineLoop.coroutines.ToArray())
            {
                if (co.owner == owner && co.first == routine)
                {
                    co.Stop();
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in EngineLoop.coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    co.Stop();
                }
            }
        }

        internal static void ResumeAll()
        {
            foreach (var co in EngineLoop.coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (!ReferenceEquals(co.owner, null) && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready())
                {
                    co.Advance();
                    if (co.done)
                    {
                        EngineLoop.coroutines.Remove(co);
                    }
                }
            }
        }

        bool Ready()
        {
            if (Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingOn)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= resumeAt - 0.0001f;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        void Advance()
        {
            waitingOn = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is CustomYieldInstruction custom)
                {
                    if (!custom.keepWaiting)
                    {
                        continue;
                    }
                }
                else if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is Coroutine other && other.done)
                {
                    continue;
                }
                waitingOn = current;
                yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                return;
            }
            done = true;
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal void Complete()
        {
            isDone = true;
        }
    }
}
