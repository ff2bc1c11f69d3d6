/*
 * Shows a buff offer panel when its scene starts, lets the player watch a rewarded ad to start a
 * buff, and then closes and unloads the "Buff" scene. The nested panel type caches its start
 * values and animates in stages. Show and Hide return the total animation length, so a caller can
 * wait for the animation to end. Closing disables input for the length of the hide animation,
 * turns input back on, then unloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using System.Collections;
using Albeza;
using Five;

namespace Follower
{
    public class BuffController : SceneSingleton<BuffController>
    {
        [Serializable]
        public class UserInterface : BaseUserInterfacePanel
        {
            public RectTransform window;
            public RectTransform particle;

            protected Vector3 originalScaleWindow;
            protected Vector3 originalScaleParticle;

            /// <summary>
            /// Records the start values and sets the panel to its hidden state; the guard keeps
            /// later calls from recording them again.
            /// </summary>
            override protected void Initialize()
            {
                base.Initialize();
                if (initialized) return;

                // Cache original values
                originalColorBackground = Utility.SetToTransparent(background);
                originalScaleWindow = Utility.SetToZeroScale(window);
                originalScaleParticle = Utility.SetToZeroScale(particle);

                initialized = true;
            }

            /// <summary>
            /// Plays three steps one after another, each lasting animationDuration: background
            /// fade, then window scale, then particle scale. With a base delay of 0 and a duration
            /// of 0.3, the steps start at 0, 0.3 and 0.6, and the method returns 0.9.
            /// </summary>
            override public float Show()
            {
                var delay = base.Show();

                var sequence = DOTween.Sequence();

                // Dim the background
                sequence.Insert(delay,
                    Utility.Show(background.gameObject, background.DOFade(originalColorBackground.a, animationDuration))
                );
                delay += animationDuration;

                sequence.Insert(delay,
                    Utility.Show(window.gameObject, window.DOScale(originalScaleWindow, animationDuration))
                );
                delay += animationDuration;
                
                sequence.Insert(delay,
                    Utility.Show(particle.gameObject, particle.DOScale(originalScaleParticle, animationDuration))
                );
                delay += animationDuration;

                return delay;
            }

            /// <summary>
            /// The window and particle shrink together over half the duration, and the background
            /// fades out after that. With a base delay of 0 and a duration of 0.4, the fade starts
            /// at 0.2 and the method returns 0.6.
            /// </summary>
            override public float Hide()
            {
                var delay = base.Hide();

                var sequence = DOTween.Sequence();

                sequence.Insert(delay,
                    Utility.Hide(window.gameObject, window.DOScale(0, animationDuration / 2))
                );

                sequence.Insert(delay,
                    Utility.Hide(particle.gameObject, particle.DOScale(0, animationDuration / 2))
                );

                delay += animationDuration / 2;
                sequence.Insert(delay,
                    Utility.Hide(background.gameObject, background.DOFade(0, animationDuration))
                );
                delay += animationDuration;

                return delay;
            }
        }

        public UserInterface userInterface;

        void Start()
        {
            ShowUserInterface();
        }

        public void ShowUserInterface()
        {
            userInterface.Show();
        }

        public void HideUserInterface()
        {
            StartCoroutine(HideUserInterfaceCoroutine());
        }

        private IEnumerator HideUserInterfaceCoroutine()
        {
            Singleton<AlbezaController>.Instance.DisableInput();
            // Waits for the hide length so input stays off until the animation has finished.
            yield return new WaitForSeconds(userInterface.Hide());
            Singleton<AlbezaController>.Instance.EnableInput();
            SceneManager.UnloadSceneAsync("Buff");
        }

        public void BuffPlayer()
        {
            Singleton<AlbezaController>.Instance.ShowRewardedAd(
                (bool success) =>
                {
                    // The buff start time is stored, in UTC ticks, only when the ad succeeds; the
                    // panel closes either way.
                    if (success)
                    {
                        SecurePrefs.SetLong("user_buff_start", DateTime.UtcNow.Ticks);
                        Singleton<AlbezaController>.Instance.SaveProgress();
                    }
                    Close();
                }, "buff");
        }

        public void Close()
        {
            HideUserInterface();
        }
    }
}
