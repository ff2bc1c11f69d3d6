// Stand-in for DOTween's shortcut extensions on Transform, RectTransform, Graphic, Image,
// CanvasGroup and Slider (DOScale, DOMove, DORotate, DOPunch..., DOFade, DOValue, ...), and
// DOKill/DOComplete on a target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Extension methods that tween a component's property, each handing a getter, a setter, the
    /// end value and an in-between function to TweenManager.Create with the component as target.
    /// DOKill and DOComplete find tweens again by that same target through TweenManager.WithTarget.
    /// The punch tweens add a sine swing that fades to nothing by the end. DORotate's Fast mode
    /// first moves each start angle by whole turns to within 180 degrees of the end angle.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create(() => target.localScale, x => target.localScale = x, endValue, duration, TweenLerp.Vector3, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create(() => target.position, x => target.position = x, endValue, duration, TweenLerp.Vector3, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.Create(() => target.localPosition, x => target.localPosition = x, endValue, duration, TweenLerp.Vector3, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenManager.Create(() => target.localPosition.y, y =>
            {
                Vector3 position = target.localPosition;
                target.localPosition = new Vector3(position.x, y, position.z);
            }, endValue, duration, TweenLerp.Float, target);
        }

        /// <summary>
        /// Fast: the shortest way to the end rotation. FastBeyond360: through the Euler angles from
        /// the start's to the end value as given, ending on exactly that value. LocalAxisAdd: the
        /// given angles added to the start rotation about its own axes.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                return TweenManager.Create(() => target.rotation, x => target.rotation = x, Quaternion.Euler(endValue), duration,
                    (start, end, fraction) => fraction <= 0f ? start : start * Quaternion.Euler(TweenLerp.Vector3(Vector3.zero, endValue, fraction)), target);
            }
            bool shortest = mode == RotateMode.Fast;
            return TweenManager.Create(() => target.rotation.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration,
                (start, end, fraction) => TweenLerp.Vector3(shortest ? ShortestStart(start, end) : start, end, fraction), target);
        }

        /// <summary>
        /// Elasticity is ignored in this stub, here and in the other two punch methods, so the
        /// swing depends only on vibrato. In DOTween, elasticity sets how far the punch swings back
        /// past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenManager.Create(() => target.localScale, x => target.localScale = x, punch, duration,
                (start, amount, fraction) => start + amount * Punch(fraction, vibrato), target);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenManager.Create(() => target.localPosition, x => target.localPosition = x, punch, duration,
                (start, amount, fraction) => start + amount * Punch(fraction, vibrato), target);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return TweenManager.Create(() => target.localRotation, x => target.localRotation = x, Quaternion.identity, duration,
                (start, end, fraction) => fraction <= 0f || fraction >= 1f ? start : start * Quaternion.Euler(punch * Punch(fraction, vibrato)), target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenManager.Create(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, TweenLerp.Vector2, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.Create(() => target.color.a, a =>
            {
                Color color = target.color;
                target.color = new Color(color.r, color.g, color.b, a);
            }, endValue, duration, TweenLerp.Float, target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenManager.Create(() => target.color, x => target.color = x, endValue, duration, TweenLerp.Color, target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Create(() => target.alpha, x => target.alpha = x, endValue, duration, TweenLerp.Float, target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Min(Math.Max(endValue, 0f), 1f);
            return TweenManager.Create(() => target.fillAmount, x => target.fillAmount = x, endValue, duration, TweenLerp.Float, target);
        }

        /// <summary>With snapping the value moves in whole numbers.</summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.Create(() => target.value, x => target.value = snapping ? (float)Math.Round(x) : x, endValue, duration, TweenLerp.Float, target);
        }

        /// <summary>Kills the tweens (not nested in a sequence) on this target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in TweenManager.WithTarget(target))
            {
                tween.Kill(complete);
                count++;
            }
            return count;
        }

        /// <summary>Completes the tweens (not nested in a sequence) on this target; returns how many.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween tween in TweenManager.WithTarget(target))
            {
                if (tween.loops >= 0 && !tween.isComplete)
                {
                    tween.Complete(withCallbacks);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Moves each start angle by whole turns to within 180 degrees of the end.</summary>
        private static Vector3 ShortestStart(Vector3 start, Vector3 end)
        {
            return new Vector3(Near(start.x, end.x), Near(start.y, end.y), Near(start.z, end.z));
        }

        private static float Near(float angle, float to)
        {
            while (angle - to > 180f)
            {
                angle -= 360f;
            }
            while (to - angle > 180f)
            {
                angle += 360f;
            }
            return angle;
        }

        /// <summary>A swing that dies down to nothing at the end.</summary>
        private static float Punch(float fraction, int vibrato)
        {
            if (fraction <= 0f || fraction >= 1f)
            {
                return 0f;
            }
            return (float)(Math.Sin(fraction * Math.PI * Math.Max(1, vibrato)) * (1.0 - fraction));
        }
    }
}
