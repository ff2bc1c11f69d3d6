// Stand-in for DOTween's entry points and enums: DOTween.Sequence/To/IsTweening, the callback and
// getter/setter delegates, Ease, LoopType and RotateMode.
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only the easings the game names. Every tween here eases linearly.
    /// </summary>
    public enum Ease
    {
        Linear = 1,
        OutSine = 3,
        InOutQuint = 16,
        InBack = 26,
        OutBack = 27,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        /// <summary>Shortest way to the end rotation, never beyond 360 degrees.</summary>
        Fast = 0,
        /// <summary>Turns through the Euler angles from the start to the end value as given.</summary>
        FastBeyond360 = 1,
        /// <summary>Adds the given Euler angles to the start rotation, about the local axes.</summary>
        LocalAxisAdd = 3,
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Create(getter, setter, endValue, duration, TweenLerp.Float, null);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Create(getter, setter, endValue, duration, TweenLerp.Int, null);
        }

        /// <summary>
        /// True while a tween that is not nested in a sequence is alive with this target (with
        /// alsoCheckIfIsPlaying, only if it is also playing).
        /// </summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.IsTweening(targetOrId, alsoCheckIfIsPlaying);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}
