// Stand-in for DOTween's tween settings and controls: SetEase/SetDelay/SetLoops/SetAutoKill,
// OnStart/OnUpdate/OnComplete, Sequence Insert/Append/Join/InsertCallback/AppendInterval, and Kill,
// Complete, Restart, SmoothRewind, Duration, WaitForCompletion.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Easing is linear here whatever is asked.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.updating && t.sequenceParent == null)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.updating && t.sequenceParent == null)
            {
                t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Replaces any OnComplete callback set before.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>
        /// Places the tween at the given time of the sequence. Refused (with a warning) once the
        /// sequence has begun to play; the tween then plays on its own.
        /// </summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.Place(atPosition, t);
        }

        /// <summary>Places the tween at the current end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.AppendTween(t);
        }

        /// <summary>Places the tween where the last tween placed on the sequence starts.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.JoinTween(t);
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            return s.PlaceCallback(atPosition, callback);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.AddInterval(interval);
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween for good; with complete it first goes to its end (firing OnComplete).
        /// A killed tween never fires OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (t.sequenceParent != null)
            {
                Debug.LogWarning("DOTween: a tween nested in a Sequence cannot be killed on its own.");
                return;
            }
            if (complete)
            {
                Complete(t);
            }
            TweenManager.Kill(t);
        }

        /// <summary>
        /// Sends the tween to its end and fires OnComplete; a sequence's inserted callbacks are
        /// fired only withCallbacks. Does nothing to an endless loop.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.sequenceParent != null || t.loops < 0 || t.isComplete)
            {
                return;
            }
            t.isBackwards = false;
            t.Goto(t.FullDuration, withCallbacks);
            if (t.autoKill)
            {
                TweenManager.Kill(t);
            }
            else
            {
                t.isPlaying = false;
            }
        }

        /// <summary>Back to the start values, then plays again from the beginning.</summary>
        public static void Restart(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            if (t.started)
            {
                t.Goto(0f, false);
            }
            t.position = 0f;
            t.isComplete = false;
            t.isBackwards = false;
            t.isPlaying = true;
        }

        /// <summary>Plays the tween backwards from where it is to its start values, then pauses.</summary>
        public static void SmoothRewind(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t.position <= 0f)
            {
                return;
            }
            t.isBackwards = true;
            t.isPlaying = true;
        }

        /// <summary>The length without the delay: one loop, or all loops (infinite if endless).</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null)
            {
                return 0f;
            }
            if (!includeLoops)
            {
                return t.duration;
            }
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        }

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTweenCompletion(t);
        }
    }
}
