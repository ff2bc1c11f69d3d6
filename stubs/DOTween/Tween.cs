// Stand-in for DOTween's tweens: Tween, Tweener and Sequence on a timeline that advances once per
// frame (EngineLoop AfterUpdate, order 100) by Time.deltaTime; easing is linear.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween's position runs from 0 to delay + duration * loops. It starts (takes its start
    /// values, fires OnStart) once the delay is over, fires OnUpdate each time it moves and
    /// OnComplete when it reaches the end, where its values land exactly on the end values.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal Sequence sequenceParent;
        internal int createdFrame;
        /// <summary>False once killed.</summary>
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool isComplete;
        internal bool started;
        /// <summary>True once the engine loop has updated it; a sequence then takes no more tweens.</summary>
        internal bool updating;
        internal float position;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Takes the start values.</summary>
        internal abstract void Startup();

        /// <summary>Puts the values where they are at this time after the delay (0..duration * loops).</summary>
        internal abstract void ApplyTime(float time, bool forward, bool fireInserted);

        /// <summary>
        /// Moves the tween to a position (clamped to its length), starting it on the way and
        /// completing it at the end. Going back clears the completed state and fires no OnComplete.
        /// </summary>
        internal void Goto(float to, bool fireInserted)
        {
            bool forward = to >= position;
            float full = FullDuration;
            if (to > full)
            {
                to = full;
            }
            if (to < 0f)
            {
                to = 0f;
            }
            position = to;
            if (!started)
            {
                if (!forward || to < delay)
                {
                    return;
                }
                started = true;
                Startup();
                TweenManager.Fire(onStart);
            }
            if (!forward)
            {
                isComplete = false;
            }
            // At the end the time is passed as infinite, so rounding can't stop short of the end.
            ApplyTime(to >= full ? float.PositiveInfinity : Math.Max(0f, to - delay), forward, fireInserted);
            TweenManager.Fire(onUpdate);
            if (forward && to >= full && !isComplete)
            {
                isComplete = true;
                TweenManager.Fire(onComplete);
            }
        }

        /// <summary>
        /// Splits a time after the delay into one loop's fraction (0..1) and whether that loop runs
        /// backwards (odd Yoyo loops).
        /// </summary>
        internal float LoopFraction(float time, out bool reversed)
        {
            reversed = false;
            if (duration <= 0f)
            {
                return 1f;
            }
            int loopIndex;
            float fraction;
            if (loops >= 0 && time >= duration * loops)
            {
                loopIndex = Math.Max(0, loops - 1);
                fraction = 1f;
            }
            else
            {
                loopIndex = (int)(time / duration);
                fraction = (time - loopIndex * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                reversed = true;
                fraction = 1f - fraction;
            }
            return fraction;
        }

        /// <summary>Called by a sequence with the time on its timeline less this tween's place.</summary>
        internal void GotoFromParent(float time, bool fireInserted)
        {
            if (!active || TargetDestroyed)
            {
                return;
            }
            if (!started && time < 0f)
            {
                return;
            }
            float clamped = Math.Min(Math.Max(time, 0f), FullDuration);
            if (started && clamped == position)
            {
                return;
            }
            Goto(clamped, fireInserted);
        }

        internal virtual void KillInternal()
        {
            active = false;
            isPlaying = false;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>
    /// A tween between a start value read from a getter when it starts and an end value, written
    /// through a setter.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> evaluate;
        private T startValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        internal override void Startup()
        {
            startValue = getter();
        }

        internal override void ApplyTime(float time, bool forward, bool fireInserted)
        {
            bool reversed;
            float fraction = LoopFraction(time, out reversed);
            setter(evaluate(startValue, endValue, fraction));
        }
    }

    /// <summary>
    /// A timeline of tweens and callbacks. Tweens and callbacks can be placed on it only until it
    /// has begun to play.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastTweenAt;

        internal Sequence()
        {
        }

        internal Sequence Place(float at, Tween tween)
        {
            if (!CanTake(tween))
            {
                return this;
            }
            TweenManager.Remove(tween);
            tween.sequenceParent = this;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            lastTweenAt = at;
            AddItem(new Item { at = at, tween = tween });
            duration = Math.Max(duration, at + tween.FullDuration);
            return this;
        }

        internal Sequence AppendTween(Tween tween)
        {
            return Place(duration, tween);
        }

        internal Sequence JoinTween(Tween tween)
        {
            return Place(lastTweenAt, tween);
        }

        internal Sequence PlaceCallback(float at, TweenCallback callback)
        {
            if (!CanTake(null))
            {
                return this;
            }
            AddItem(new Item { at = at, callback = callback });
            duration = Math.Max(duration, at);
            return this;
        }

        internal Sequence AddInterval(float interval)
        {
            if (!CanTake(null))
            {
                return this;
            }
            duration += interval;
            return this;
        }

        private bool CanTake(Tween tween)
        {
            if (!active || updating)
            {
                Debug.LogWarning("DOTween: this Sequence has already started playing (or was killed): nothing more can be added to it; a tween given to it plays on its own.");
                return false;
            }
            if (tween == null)
            {
                return true;
            }
            if (!tween.active || tween.sequenceParent != null || tween.updating)
            {
                Debug.LogWarning("DOTween: a tween that was killed, is already playing or is already in a Sequence cannot be added to a Sequence.");
                return false;
            }
            return true;
        }

        /// <summary>Keeps the items ordered by place, in insertion order for equal places.</summary>
        private void AddItem(Item item)
        {
            int index = items.Count;
            while (index > 0 && items[index - 1].at > item.at)
            {
                index--;
            }
            items.Insert(index, item);
        }

        internal override void Startup()
        {
        }

        internal override void ApplyTime(float time, bool forward, bool fireInserted)
        {
            bool reversed;
            float fraction = LoopFraction(time, out reversed);
            float local = fraction * duration;
            bool atEnd = fraction >= 1f;
            if (reversed)
            {
                forward = !forward;
            }
            if (forward)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Item item = items[i];
                    if (item.tween != null)
                    {
                        item.tween.GotoFromParent(atEnd ? float.PositiveInfinity : local - item.at, fireInserted);
                    }
                    else if (!item.fired && (atEnd || local >= item.at))
                    {
                        item.fired = true;
                        if (fireInserted)
                        {
                            TweenManager.Fire(item.callback);
                        }
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item item = items[i];
                    if (item.tween != null)
                    {
                        item.tween.GotoFromParent(local - item.at, fireInserted);
                    }
                    else if (item.fired && local < item.at)
                    {
                        item.fired = false;
                    }
                }
            }
        }

        internal override void KillInternal()
        {
            base.KillInternal();
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.KillInternal();
                }
            }
        }
    }

    /// <summary>
    /// Waits in a coroutine until the tween completes or is killed.
    /// </summary>
    internal sealed class WaitForTweenCompletion : CustomYieldInstruction
    {
        private readonly Tween tween;

        internal WaitForTweenCompletion(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween != null && tween.active && !tween.isComplete; }
        }
    }

    /// <summary>
    /// Holds the tweens that are not nested in a sequence and moves them once per frame.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterWithEngineLoop()
        {
            EngineLoop.Register(EngineLoop.Phase.AfterUpdate, 100, Update);
            EngineLoop.WorldStarted += Clear;
        }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, object target)
        {
            ValueTweener<T> tween = new ValueTweener<T>(getter, setter, endValue, duration, evaluate);
            tween.target = target;
            Add(tween);
            return tween;
        }

        internal static void Add(Tween tween)
        {
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        internal static void Kill(Tween tween)
        {
            tween.KillInternal();
            tweens.Remove(tween);
        }

        internal static bool IsTweening(object target, bool alsoCheckIfIsPlaying)
        {
            foreach (Tween tween in tweens)
            {
                if (tween.active && ReferenceEquals(tween.target, target) && (!alsoCheckIfIsPlaying || tween.isPlaying))
                {
                    return true;
                }
            }
            return false;
        }

        internal static List<Tween> WithTarget(object target)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween tween in tweens)
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    found.Add(tween);
                }
            }
            return found;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying || tween.sequenceParent != null || tween.createdFrame == frame)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    Kill(tween);
                    continue;
                }
                tween.updating = true;
                try
                {
                    Step(tween, deltaTime);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Kill(tween);
                }
            }
        }

        /// <summary>
        /// A new start drops the old world's tweens, so none of their callbacks reaches the new one.
        /// </summary>
        private static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.KillInternal();
            }
            tweens.Clear();
        }

        private static void Step(Tween tween, float deltaTime)
        {
            if (tween.isBackwards)
            {
                tween.Goto(tween.position - deltaTime, true);
                if (tween.position <= 0f)
                {
                    tween.isBackwards = false;
                    tween.isPlaying = false;
                }
                return;
            }
            tween.Goto(tween.position + deltaTime, true);
            if (tween.isComplete && tween.active)
            {
                if (tween.autoKill)
                {
                    Kill(tween);
                }
                else
                {
                    tween.isPlaying = false;
                }
            }
        }
    }

    /// <summary>Linear in-betweens that give exactly the start value at 0 and the end value at 1.</summary>
    internal static class TweenLerp
    {
        internal static float Float(float from, float to, float fraction)
        {
            if (fraction <= 0f)
            {
                return from;
            }
            if (fraction >= 1f)
            {
                return to;
            }
            return from + (to - from) * fraction;
        }

        internal static int Int(int from, int to, float fraction)
        {
            if (fraction >= 1f)
            {
                return to;
            }
            return (int)Math.Round(from + (to - from) * (double)Math.Max(0f, fraction));
        }

        internal static Vector2 Vector2(Vector2 from, Vector2 to, float fraction)
        {
            return new Vector2(Float(from.x, to.x, fraction), Float(from.y, to.y, fraction));
        }

        internal static Vector3 Vector3(Vector3 from, Vector3 to, float fraction)
        {
            return new Vector3(Float(from.x, to.x, fraction), Float(from.y, to.y, fraction), Float(from.z, to.z, fraction));
        }

        internal static Color Color(Color from, Color to, float fraction)
        {
            return new Color(Float(from.r, to.r, fraction), Float(from.g, to.g, fraction), Float(from.b, to.b, fraction), Float(from.a, to.a, fraction));
        }
    }
}
