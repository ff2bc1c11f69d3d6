/*
 * Shows a cross-promotion thumbnail from the Albeza library over this UI element and keeps it
 * aligned with the element's on-screen rectangle. Update waits until the controller is ready,
 * HasRemoveAds is false and the consent and preload rules allow it. It then preloads and shows the
 * thumbnail once for all panels, and re-shows it whenever the rectangle moves or resizes, or after
 * the panel is re-enabled. Disabling the panel hides the thumbnail, and when HasRemoveAds is set
 * the panel deactivates itself.
 */
using Five;
using Albeza;
using Albeza.UI.CrossPromo;
using UnityEngine;

namespace Follower
{
    [RequireComponent(typeof(RectTransform))]
    public class PanelCrossPromo : MonoBehaviour
    {
        #region Class VARIABLES
        /// <summary>
        /// Static and shared by every panel, so the preload and first show happen once per run.
        /// </summary>
        private static bool initialized;
        private static Rect lastRect;

        private RectTransform rectTransform;
        /// <summary>
        /// Per-panel flag that forces a ForceShow after each enable even when the rectangle has not
        /// changed.
        /// </summary>
        private bool localInitialized;

        public RectTransform frame;
        public RectTransform placeholder;
        #endregion

        #region Callbacks
        void Awake()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            frame.gameObject.SetActive(false);
            placeholder.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            if (AlbezaController.IsReady && Singleton<AlbezaController>.Instance.HasRemoveAds)
            {
                gameObject.SetActive(false);
                return;
            }

            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }
        }

        void OnDisable()
        {
            if (initialized)
            {
                Thumbnail.Hide();
                if (AlbezaController.IsReady && Singleton<AlbezaController>.Instance.IsAllowedToPreloadAds)
                {
                    Thumbnail.Refresh();
                }
            }
            // Cleared so the next enable shows the thumbnail again.
            localInitialized = false;
        }

        void Update()
        {
            // Does nothing while the x scale is zero.
            if (transform.localScale.x == 0f)
            {
                return;
            }

            if (AlbezaController.IsReady)
            {
                AlbezaController controller = Singleton<AlbezaController>.Instance;

                if (controller.HasRemoveAds)
                {
                    gameObject.SetActive(false);
                    return;
                }

                Rect rect = RectToScreenSpace();

                #region Initialize
                if (!initialized)
                {
                    bool ready = true;
                    // Initialization waits while GDPR applies without confirmed consent, or while
                    // preloading is not allowed; both are rechecked each frame until they pass.
                    if (controller.IsGDPRApplicable && !controller.IsGDPRConsentConfirmed)
                    {
                        ready = false;
                    }
                    if (!controller.IsAllowedToPreloadAds)
                    {
                        ready = false;
                    }

                    if (ready)
                    {
                        Thumbnail.Preload(false);
                        initialized = true;
                        ForceShow(rect);

                        Debug.Log("Cross Promo initialized");
                    }
                }

                if (initialized)
                {
                    #region Adjust
                    // Exact float comparison, so any change in position or size re-shows the
                    // thumbnail.
                    if (rect.x != lastRect.x || rect.y != lastRect.y || rect.width != lastRect.width || rect.height != lastRect.height || !localInitialized)
                    {
                        ForceShow(rect);
                        Debug.Log("Cross Promo adjusted");
                        localInitialized = true;
                    }
                    #endregion
                }
                #endregion
            }
        }

        private void ForceShow(Rect rect)
        {
            // Position and size are passed as fractions of the screen, with the element's z
            // rotation negated.
            Thumbnail.Show(rect.x / Screen.width, rect.y / Screen.height, rect.width / Screen.width, rect.height / Screen.height, -transform.rotation.eulerAngles.z);

            lastRect = rect;
        }
        #endregion

        #region Methods        
        /// <summary>
        /// Gets the current visible location and size of a recttransformed element in Screen Space
        /// </summary>
        /// <returns></returns>
        public Rect RectToScreenSpace()
        {
            // Treats the transform position as pixels and flips y to a top-left origin. Example: a
            // 200 × 100 element with a centred pivot at (400, 300) on a 1080-pixel-high screen
            // gives x = 300, y = 730.
            var size = Vector2.Scale(rectTransform.rect.size, transform.lossyScale);
            var rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
            rect.x -= (rectTransform.pivot.x * size.x);
            rect.y -= ((1.0f - rectTransform.pivot.y) * size.y);

            return rect;
        }
        #endregion
    }
}
