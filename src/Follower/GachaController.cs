/*
 * Runs a six-section prize wheel in the additively loaded Gacha scene. Start gives the wheel a
 * random starting angle and hides the follow-up buttons. Spin disables input and runs
 * SpinCoroutine, which tweens the wheel with tick sounds and works out the prize from the start
 * angle plus a random offset. Once the tween stops, it credits coins, saves and re-enables input,
 * then reveals the spin-again and skip buttons. SpinAgain and SpinAgainResult reload the scene for
 * a new round, and Skip unloads it and sets done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TMPro;
using DG.Tweening;
using Five;

namespace Follower
{
    public class GachaController : SceneSingleton<GachaController>
    {
        float startRotation;
        int coins;

        public RectTransform wheel;
        public Button buttonSpin, buttonSpinAgain, buttonSkip;

        [Header("Sounds")]
        public AudioClip soundSpin;
        public bool done;

        protected override void Awake()
        {
            base.Awake();
            done = false;
        }

        void Start()
        {
            Debug.Log("!$! GachaController Start =========================================");
            foreach (var element in buttonSpin.GetComponentsInChildren<Transform>())
                Debug.Log("!$! GachaController Start ==========="+element.name);
            buttonSpin.GetComponentInChildren<TMP_Text>().text = "转动";
            // Int Range gives a whole number from 0 to 359, which is kept because the payout below
            // is computed from it.
            startRotation = Random.Range(0, 360);
            wheel.transform.rotation = Quaternion.Euler(0f, 0f, -startRotation);
            buttonSpinAgain.gameObject.SetActive(false);
            buttonSkip.gameObject.SetActive(false);
            // Zero scale lets these buttons pop in with the OutBack scale tweens at the end of
            // SpinCoroutine.
            buttonSpinAgain.transform.localScale = Vector3.zero;
            buttonSkip.transform.localScale = Vector3.zero;
        }

        public void Spin()
        {
            Albeza.AlbezaController.Instance.DisableInput();

            StartCoroutine(SpinCoroutine());
        }

        /// <summary>
        /// Reloading Gacha creates a fresh controller whose Start picks a new random angle and
        /// hides the buttons again.
        /// </summary>
        public void SpinAgain()
        {
            Debug.Log("!$! GachaController SpinAgain ==========================================");
            AppController.Instance.IncrementWatchAdsMission();
            SceneManager.UnloadSceneAsync("Gacha");
            SceneManager.LoadScene("Gacha", LoadSceneMode.Additive);
        }

        IEnumerator SpinCoroutine()
        {
            yield return Wait.For(0.3f);

            // DOComplete finishes any tween still running on the button before it shrinks to
            // nothing.
            buttonSpin.transform.DOComplete();
            buttonSpin.transform.DOScale(0, 0.2f);

            float degreesSinceTick = 0;
            float lastRotation = wheel.transform.eulerAngles.z;

            float rotation = Random.Range(0f, 360f);
            // Int Range excludes the max, so this gives 8 or 9 full turns plus the offset. The
            // negative angle turns the wheel the same way as the start rotation. FastBeyond360
            // takes an absolute end angle, so it is counted from the current one: the wheel turns
            // by exactly this much and stops at -(startRotation + rotation), the angle the payout
            // below is worked out from.
            float targetRotation = wheel.transform.eulerAngles.z - (Random.Range(8, 10) * 360 + rotation);
            wheel.DORotate(new Vector3(0, 0, targetRotation), Random.Range(5f, 7f), RotateMode.FastBeyond360).SetEase(Ease.OutSine).OnUpdate(() =>
            {
                var angle = wheel.transform.rotation.eulerAngles;
                // Each update adds the degrees turned since the last update, and a tick sound
                // plays, with a random 0.5 to 1 argument, after every 50 degrees.
                var deltaRotation = Mathf.Abs(angle.z - lastRotation);

                lastRotation = wheel.transform.rotation.eulerAngles.z;
                degreesSinceTick += deltaRotation;

                if (degreesSinceTick >= 50)
                {
                    Singleton<AudioManager>.Instance.Play(soundSpin, Random.Range(0.5f, 1));
                    degreesSinceTick = 0;
                }
            });

            int sectionCount = 6;
            // Integer division: 360 / 6 gives 60 degrees per section.
            float sectionAngle = 360 / sectionCount;

            // The sum modulo 360 lies in [0, 360), so the floor is 0 to 5 and index runs 5 down to
            // 0. For example, startRotation 100 and rotation 170.5 give 270.5, 270.5 / 60 floors
            // to 4, index 6 - 4 - 1 = 1, worth 5 coins.
            int index = (sectionCount - Mathf.FloorToInt(((startRotation + rotation) % 360 / sectionAngle))) - 1;
            coins = 0;
            switch (index)
            {
                case 0:
                    coins = 30;
                    break;
                case 1:
                    coins = 5;
                    break;
                case 2:
                    coins = 40;
                    break;
                case 3:
                    coins = 20;
                    break;
                case 4:
                    coins = 50;
                    break;
                case 5:
                    coins = 5;
                    break;
                default:
                    coins = 50;
                    break;
            }

            // The prize is known as soon as the tween starts, and this loop holds the reward back
            // until the wheel has stopped on screen.
            while (DOTween.IsTweening(wheel))
            {
                yield return null;
            }


            if (coins > 0)
            {
                // The prize is added to the tk_spin total in SecurePrefs and to the user's coins,
                // then a coin effect is spawned at the wheel's position.
                SecurePrefs.AddLong("tk_spin", coins);
                UserData.AddCoins(coins);
                CurrencyEffectController.Instance.SpawnCoins(coins, (Vector2)wheel.transform.position, PanelCoin.Instance, Color.white);
            }

            Albeza.AlbezaController.Instance.SaveProgress();
            // Input returns only after progress is saved, and the spin-again button appears 1.5 s
            // later, followed by skip after another 2 s.
            Albeza.AlbezaController.Instance.EnableInput();

            yield return Wait.For(1.5f);

            buttonSpinAgain.gameObject.SetActive(true);
            buttonSpinAgain.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

            yield return Wait.For(2);

            buttonSkip.gameObject.SetActive(true);
            buttonSkip.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        }

        public void Skip()
        {
            SceneManager.UnloadSceneAsync("Gacha");
            // done starts false in Awake and is set to true only here.
            done = true;
        }

        /// <summary>
        /// On success this does what SpinAgain does; on failure it falls back to Skip.
        /// </summary>
        void SpinAgainResult(bool success)
        {
            if (success)
            {
                Singleton<AppController>.Instance.IncrementWatchAdsMission();

                SceneManager.UnloadSceneAsync("Gacha");
                SceneManager.LoadScene("Gacha", LoadSceneMode.Additive);
            }
            else
            {
                Skip();
            }
        }
    }
}
