/*
 * Fills the progress bar over delayLoading seconds while Update counts the same time, then asks
 * the menu controller to load the game scene.
 */
using DG.Tweening;
using Five;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class LoadingController : MonoBehaviour
    {
        public Slider progressBar;
        public float delayLoading = 5f;
        private float counterLoading;
        private bool isDoneLoading;

        void Start()
        {
            FadeController.Hide(null);
            counterLoading = 0;
            isDoneLoading = false;
            progressBar.value = 0;
            progressBar.DOValue(1, delayLoading);
        }


        void Update()
        {
            if (!isDoneLoading)
            {
                if (counterLoading < delayLoading)
                {
                    counterLoading += Time.deltaTime;
                }
                else
                {
                    // Set before loading so the game scene load is requested only once, even
                    // though Update keeps running.
                    isDoneLoading = true;
                    SceneSingleton<MenuController>.Instance.LoadGameScene();
                }
            }
        }
    }
}
