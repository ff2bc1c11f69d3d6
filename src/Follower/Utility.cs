/*
 * Extension helpers for DOTween show and hide animations. Each SetTo method puts an object into a
 * hidden starting state and returns the value it held before, so a caller can later tween back to
 * it. The hidden states are transparent, zero scale, unrotated, or shifted three screen widths or
 * heights to one side. The shifts are added to the current position, so calling one twice moves
 * the object twice as far.
 */
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public static class Utility
    {
        #region Public Functions

        /// <summary>
        /// Activates the object so it is visible while the tween plays, and returns the tween
        /// without changing it.
        /// </summary>
        public static Tween Show(this GameObject gameObject, Tween tween)
        {
            gameObject.SetActive(true);

            return tween;
        }

        public static Tween Show(this GameObject gameObject, Tween tween, float tweenDelay, float totalTweenDelay)
        {
            gameObject.SetActive(true);

            return tween;
        }

        public static Tween Hide(this GameObject gameObject, Tween tween)
        {
            // Deactivation waits for the tween's completion callback, so the object stays visible
            // while it animates out. This sets that tween's OnComplete callback.
            return tween.OnComplete(delegate { gameObject.SetActive(false); });
        }

        /// <summary>
        /// Copies the colour before zeroing the alpha, so the caller gets the opaque value to fade
        /// back to. The object is also deactivated, so it needs Show before fading in.
        /// </summary>
        public static Color SetToTransparent(this Graphic image)
        {
            Color originalColor = new Color(image.color.r, image.color.g, image.color.b, image.color.a);

            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            image.gameObject.SetActive(false);

            return originalColor;
        }

        /// <summary>
        /// Returns the previous local scale, for example (1,1,1), as the target for a later
        /// scale-up tween.
        /// </summary>
        public static Vector3 SetToZeroScale(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

            transform.localScale = Vector3.zero;

            return vec;
        }

        /// <summary>
        /// Moves the world position by three times the screen width in pixels. For example, at 1920
        /// pixels wide a transform at x=0 ends at x=-5760. The pixel count is added directly as
        /// world units, so how far off-screen this lands depends on the camera.
        /// </summary>
        public static Vector3 SetToLeft(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            SetPosition(transform, Vector3.left * Screen.width * 3);

            return vec;
        }

        public static Vector3 SetToRight(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            SetPosition(transform, Vector3.right * Screen.width * 3);

            return vec;
        }

        public static Vector3 SetToTop(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            SetPosition(transform, Vector3.up * Screen.height * 3);

            return vec;
        }

        public static Vector3 SetToBottom(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            SetPosition(transform, Vector3.down * Screen.height * 3);

            return vec;
        }

        /// <summary>
        /// Uses the same offsets as the world variants but applies them to localPosition. The shift
        /// is therefore in the parent's space and is affected by the parent's scale and rotation.
        /// </summary>
        public static Vector3 SetToLeftLocal(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            SetLocalPosition(transform, Vector3.left * Screen.width * 3);

            return vec;
        }

        public static Vector3 SetToRightLocal(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            SetLocalPosition(transform, Vector3.right * Screen.width * 3);

            return vec;
        }

        public static Vector3 SetToTopLocal(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            SetLocalPosition(transform, Vector3.up * Screen.height * 3);

            return vec;
        }

        public static Vector3 SetToBottomLocal(this Transform transform)
        {
            Vector3 vec = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            SetLocalPosition(transform, Vector3.down * Screen.height * 3);

            return vec;
        }

        /// <summary>
        /// The shift is added to anchoredPosition in canvas units. The Vector3 holding z=0 becomes
        /// the returned Vector2 through Unity's implicit conversion.
        /// </summary>
        public static Vector2 SetToLeftAnchored(this RectTransform rectTransform)
        {
            Vector3 vec = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);

            SetAnchoredPosition(rectTransform, Vector2.left * Screen.width * 3);

            return vec;
        }

        public static Vector2 SetToRightAnchored(this RectTransform rectTransform)
        {
            Vector3 vec = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);

            SetAnchoredPosition(rectTransform, Vector2.right * Screen.width * 3);

            return vec;
        }

        public static Vector2 SetToTopAnchored(this RectTransform rectTransform)
        {
            Vector3 vec = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);

            SetAnchoredPosition(rectTransform, Vector2.up * Screen.height * 3);

            return vec;
        }

        public static Vector2 SetToBottomAnchored(this RectTransform rectTransform)
        {
            Vector3 vec = new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0);

            SetAnchoredPosition(rectTransform, Vector2.down * Screen.height * 3);

            return vec;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Helper for move position
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="modifier"></param>
        private static void SetPosition(Transform transform, Vector3 modifier)
        {
            transform.position += modifier;
        }

        private static void SetLocalPosition(Transform transform, Vector3 modifier)
        {
            transform.localPosition += modifier;
        }
        private static void SetAnchoredPosition(RectTransform rectTransform, Vector2 modifier)
        {
            rectTransform.anchoredPosition += modifier;
        }
        #endregion

        /// <summary>
        /// Resets the local rotation, not the world rotation, and returns the old local rotation so
        /// it can be tweened back.
        /// </summary>
        public static Quaternion SetToZeroRotation(this Transform transform)
        {
            Quaternion rotation = new Quaternion(transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w);

            transform.localRotation = Quaternion.identity;

            return rotation;
        }
    }
}
