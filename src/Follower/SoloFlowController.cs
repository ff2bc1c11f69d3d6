/*
 * Runs one solo round from setup to result screen. InitializeGame loads remote settings, the
 * stored best score and the reward thresholds, and starts loading the result scene.
 * InitializeAfterPlayerSpawned then plays a warm-up countdown, sets gameStarted and enables the
 * player. Each frame, Update drives the tutorial fade, the round timer, the end-countdown panel
 * and the progress display, and checks the follower target. EndGame is reached when the timer runs
 * out or the follower count reaches totalFollowersCount; it saves the best score, coins and an
 * average progress, sets gameEnded and shows the chest or result screen.
 */
using DG.Tweening;
using Five;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Follower
{

    public class SoloFlowController : GameFlowController
    {
        /// <summary>
        /// totalFollowersCount is both the value TotalFollowers reports and the follower count at
        /// which UpdateRateToEndGame ends the round early.
        /// </summary>
        [Header("GAME DATA")]
        public int totalFollowersCount = 1000;
        /// <summary>
        /// InitializeGame overwrites totalPlayers and gameTimer from remote values, so these
        /// inspector values only apply until then.
        /// </summary>
        public int totalPlayers = 1;
        public float gameTimer = 120;
        /// <summary>
        /// The warm-up coroutine counts warmUpTimer down to zero and never resets it.
        /// </summary>
        public float warmUpTimer = 3;
        /// <summary>
        /// Seconds the end-timer popup stays fully shown, between its pop-in and pop-out, for each
        /// showTimeLeftAt mark except the last.
        /// </summary>
        public float showTimeDuration = 1;
        /// <summary>
        /// Seconds EndGame waits before it shows the chest or result screen.
        /// </summary>
        private float endDelay = 1;

        [Header("SFX COMPONENTS")]
        public AudioClip sfxWin;

        [Header("WARMUP UI COMPONENTS")]
        public TextMeshProUGUI textWarmUpTimer;
        public RectTransform panelWarmUp;
        public CanvasGroup canvasGroupWarmUp;

        [Header("ENDTIMER UI COMPONENTS")]
        public TextMeshProUGUI textEndTimer;
        public RectTransform panelEndTimer;
        public CanvasGroup canvasGroupEnd;

        [Header("TUTORIAL UI COMPONENTS")]
        public RectTransform panelTutorial;
        public RectTransform iconArrow;
        public RectTransform iconHand;
        public CanvasGroup canvasGroupTutorial;
        public CanvasGroup canvasGroupArrow;
        public CanvasGroup canvasGroupHand;

        [Header("TIMER UI COMPONENTS")]
        public TextMeshProUGUI textGameTimer;

        [Header("PROGRESS UI COMPONENTS")]
        public TextMeshProUGUI textProgress;
        public TextMeshProUGUI textBestProgress;
        public Slider slider;


        [Header("LEVEL UP & DOWN UI COMPONENTS")]
        public RectTransform iconSizeUp;
        public CanvasGroup canvasGroupSizeUp;
        public RectTransform iconSizeDown;
        public CanvasGroup canvasGroupSizeDown;

        /// <summary>
        /// Remaining-time marks, read from the first entry onward, so they should be in descending
        /// order. UpdateEndTimer indexes this array every frame after the start, so it needs at
        /// least one entry. With {30, 10}, a short popup shows at 30s, and from 10s the panel stays
        /// up and counts down.
        /// </summary>
        public float[] showTimeLeftAt;

        // private
        private Player player;
        private List<GameObject> allInstantiatedObject;
        /// <summary>
        /// Moves past each mark once gameTimer drops to it and stops at the last index, so the last
        /// mark's branch runs on every later frame.
        /// </summary>
        private int showTimeLeftIndex = 0;
        private bool gameStarted;
        private bool gameEnded;
        private bool isPanelTutorialFadingOut;
        private bool isPanelEndTimerFadingOut;
        /// <summary>
        /// Adds up frame time during the warm-up. Each full second triggers one squash pulse, and
        /// the remainder is kept so pulses stay one second apart even with uneven frames.
        /// </summary>
        private float warmUpTimerAnimationCounter;
        private float endTimerAnimationCounter;
        /// <summary>
        /// Parsed from a comma-separated remote string. EndGame reads entries 0 to 2, and the last
        /// entry sets the progress divisor.
        /// </summary>
        private int[] rewardThresholds;
        private int bestScore;
        private float totalGameTimer;
        /// <summary>
        /// Last reward threshold, used as the divisor in GetProgress.
        /// </summary>
        private int followerCountForHighestReward;

        public override bool IsRandomizePOV()
        {
            return true;
        }

        public override bool StartsWithFollower()
        {
            return false;
        }

        public override bool SpawnInCircle()
        {
            return false;
        }

        public override int TotalPlayers()
        {
            return totalPlayers;
        }

        public override int TotalFollowers()
        {
            return totalFollowersCount;
        }

        public override bool IsSpeedConstant()
        {
            return true;
        }

        /// <summary>
        /// Follower share of the top reward threshold. With thresholds {100, 200, 300}, 150
        /// followers gives 0.5. The value passes 1 once followers exceed the last threshold.
        /// </summary>
        public float GetProgress
        {
            get
            {
                return (float)player.FollowersCount / followerCountForHighestReward;
            }
        }

        /// <summary>
        /// Must run before InitializeAfterPlayerSpawned, because it fills rewardThresholds and
        /// hides the panels that the warm-up tweens pop in.
        /// </summary>
        public override void InitializeGame()
        {
            base.InitializeGame();

            // Starts loading the result scene early so ResultSoloController exists by the time
            // EndGame needs it.
            LoadResultScreen();

            panelEndTimer.gameObject.SetActive(false);

            // load game data
            totalPlayers = Five.RemoteVars.Get<int>("total_player_solo", "total_player");
            gameTimer = Five.RemoteVars.Get<float>("game_time_solo", "time");

            // The remaining time is rounded up, so 119.2 seconds displays as 120 and the clock
            // shows 0 only when the time is fully spent.
            textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));

            // load user data
            bestScore = Five.SecurePrefs.GetInt("user_best_solo_score");

            textWarmUpTimer.text = warmUpTimer.Format();
            textProgress.text = "0";
            textBestProgress.text = "BEST : " + bestScore.Format();
            slider.value = 0;

            // Scale and alpha start at zero so the intro tweens pop each element in from nothing.
            panelWarmUp.localScale = Vector3.zero;
            canvasGroupWarmUp.alpha = 0;

            panelTutorial.localScale = Vector3.zero;
            canvasGroupTutorial.alpha = 0;
            iconArrow.localScale = Vector3.zero;
            canvasGroupArrow.alpha = 0;
            iconHand.localScale = Vector3.zero;
            canvasGroupHand.alpha = 0;

            // totalGameTimer keeps the full round length, while gameTimer is counted down each
            // frame.
            totalGameTimer = gameTimer;

            // load score
            var scoreData = Five.RemoteVars.Get<string>("solo_reward", "exp_coin");
            // int.Parse throws on any non-numeric or empty entry, so a string such as
            // "100,200,300" is expected.
            rewardThresholds = scoreData.Split(',').Select(int.Parse).ToArray();
            // Split always returns at least one element, so this picks the last entry, 300 in the
            // example above.
            followerCountForHighestReward = rewardThresholds[Mathf.Max(0, rewardThresholds.Length - 1)];
        }

        public override void InitializeAfterPlayerSpawned(Player player, List<Player> allPlayers)
        {
            // Runs as a coroutine because the warm-up countdown spans many frames.
            StartCoroutine(InitializeAfterPlayerSpawnedCoroutine(player, allPlayers));
        }

        private IEnumerator InitializeAfterPlayerSpawnedCoroutine(Player player, List<Player> allPlayers)
        {
            this.player = player;

            // The size icons react to the player's level changes for the rest of the round.
            player.OnLevelUp.AddListener(ShowSizeUp);
            player.OnLevelDown.AddListener(ShowSizeDown);

            // DOTween sequences play on creation, so reassigning the variable below does not stop
            // this one.
            var sequence = DOTween.Sequence();
            sequence.Insert(0.0f, panelWarmUp.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            sequence.Insert(0.0f, canvasGroupWarmUp.DOFade(1, 0.1f));

            sequence = DOTween.Sequence();
            // The tutorial panel, arrow and hand start 0.05 seconds apart so they pop in one after
            // another.
            sequence.Insert(0.05f, panelTutorial.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            sequence.Insert(0.05f, canvasGroupTutorial.DOFade(1, 0.1f));
            sequence.Insert(0.1f, iconArrow.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            sequence.Insert(0.1f, canvasGroupArrow.DOFade(1, 0.1f));
            sequence.Insert(0.15f, iconHand.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            sequence.Insert(0.15f, canvasGroupHand.DOFade(1, 0.1f));

            while (warmUpTimer > 0)
            {
                // Rounds up, so 2.3 seconds left shows 3. The loop exits before 0 is ever shown,
                // which is why the text is set to 0 afterward.
                textWarmUpTimer.text = Mathf.CeilToInt(warmUpTimer).Format();
                warmUpTimer -= Time.deltaTime;
                warmUpTimerAnimationCounter += Time.deltaTime;
                if (warmUpTimerAnimationCounter >= 1.0f)
                {
                    warmUpTimerAnimationCounter -= 1.0f;
                    // Squash, stretch, then back to normal size, each step 0.05 seconds, chained
                    // through completion callbacks.
                    textWarmUpTimer.transform.DOScale(new Vector3(1.2f, 0.8f), 0.05f).OnComplete(() =>
                    {
                        textWarmUpTimer.transform.DOScale(new Vector3(0.8f, 1.2f), 0.05f).OnComplete(() =>
                        {
                            textWarmUpTimer.transform.DOScale(1, 0.05f);
                        });
                    });
                }
                yield return null;
            }

            textWarmUpTimer.text = "0";

            sequence = DOTween.Sequence();
            sequence.Insert(0.0f, panelWarmUp.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
            sequence.Insert(0.0f, canvasGroupWarmUp.DOFade(0, 0.1f));

            // Until this flag is set, Update skips the timer, progress and end-timer work. Setting
            // it also lets the first click hide the tutorial.
            gameStarted = true;
            OnGameStartedEvent?.Invoke();
            // Player controls are enabled only after the countdown, once the start event has
            // fired.
            player.EnableAllFunctionality();
        }

        public override void SetAllInstantiatedObject(List<GameObject> allInstantiatedObject)
        {
            this.allInstantiatedObject = allInstantiatedObject;
        }

        // Update is called once per frame
        void Update()
        {
            // UpdateGameTimer runs before the end-game checks, so a timeout in this frame disables
            // the player in the same frame.
            UpdateTutorialState();
            UpdateGameTimer();
            UpdateEndTimer();
            UpdateAllPlayersFunctionality();
            UpdateProgress();
            UpdateRateToEndGame();
        }

        void UpdateProgress()
        {
            if (!gameStarted) return;
            if (gameEnded) return;
            if (player == null) return;

            textProgress.text = player.FollowersCount.Format();
            slider.value = GetProgress;

            // Updates the best score live, and the >= comparison also refreshes on ties. The new
            // best is written to storage only in EndGame.
            if (player.FollowersCount >= bestScore)
            {
                bestScore = player.FollowersCount;
                textBestProgress.text = "BEST : " + bestScore.Format();
            }
        }

        void UpdateTutorialState()
        {
            // Checks whether the button is held. The flag makes the fade-out happen only once, on
            // the first press after the start.
            if (!isPanelTutorialFadingOut && Input.GetMouseButton(0) && gameStarted)
            {
                isPanelTutorialFadingOut = true;

                var sequence = DOTween.Sequence();
                sequence.Insert(0f, panelTutorial.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
                sequence.Insert(0f, canvasGroupTutorial.DOFade(0, 0.1f));
            }
        }

        void UpdateGameTimer()
        {
            if (!gameStarted) return;
            if (gameEnded) return;

            // The value is clamped so the displayed time never goes negative after a long frame.
            gameTimer -= Time.deltaTime;
            gameTimer = Mathf.Max(0, gameTimer);
            textGameTimer.text = ToTimer((long)Mathf.Ceil(gameTimer));
            if (gameTimer <= 0)
            {
                EndGame();
            }
        }

        void UpdateRateToEndGame()
        {
            // Not gated on gameStarted, so this check runs as soon as the spawn coroutine assigns
            // the player.
            if (gameEnded) return;
            if (player == null) return;

            if (player.FollowersCount >= totalFollowersCount)
            {
                EndGame();
            }
        }

        void UpdateEndTimer()
        {
            if (!gameStarted) return;

            // Fires once gameTimer drops to the current mark. Earlier marks advance the index,
            // while the last mark keeps firing every frame.
            if (gameTimer <= showTimeLeftAt[showTimeLeftIndex])
            {
                bool isLastEndTimer = false;
                if (showTimeLeftIndex == showTimeLeftAt.Length - 1)
                {
                    isLastEndTimer = true;
                }
                if (showTimeLeftIndex + 1 < showTimeLeftAt.Length)
                {
                    showTimeLeftIndex = showTimeLeftIndex + 1;
                }

                if (!isLastEndTimer)
                {
                    // If the panel is still showing from an earlier mark, this mark is used up
                    // without a new popup.
                    if (!panelEndTimer.gameObject.activeSelf)
                    {
                        panelEndTimer.gameObject.SetActive(true);
                        textEndTimer.text = Five.Extensions.Format(Mathf.CeilToInt(gameTimer)) + "s";
                        panelEndTimer.localScale = Vector3.zero;
                        canvasGroupEnd.alpha = 0;

                        var sequence = DOTween.Sequence();
                        sequence.Insert(0.0f, panelEndTimer.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
                        sequence.Insert(0.0f, canvasGroupEnd.DOFade(1, 0.1f));
                        // The pop-in takes 0.3 seconds, then the panel holds for showTimeDuration,
                        // then it scales out over 0.3 seconds and fades over 0.1. The panel is
                        // deactivated at the end so a later mark can show it again.
                        sequence.AppendInterval(showTimeDuration);
                        sequence.Append(panelEndTimer.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
                        sequence.Append(canvasGroupEnd.DOFade(0, 0.1f));
                        sequence.OnComplete(() =>
                        {
                            panelEndTimer.gameObject.SetActive(false);
                        });
                    }
                }
                else
                {
                    // For the last mark, the panel pops in once and stays up, while the text and
                    // pulse below update every frame.
                    if (!panelEndTimer.gameObject.activeSelf)
                    {
                        panelEndTimer.gameObject.SetActive(true);
                        panelEndTimer.localScale = Vector3.zero;
                        canvasGroupEnd.alpha = 0;

                        var sequence = DOTween.Sequence();
                        sequence.Insert(0.0f, panelEndTimer.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
                        sequence.Insert(0.0f, canvasGroupEnd.DOFade(1, 0.1f));
                    }

                    textEndTimer.text = Five.Extensions.Format(Mathf.CeilToInt(gameTimer)) + "s";
                    endTimerAnimationCounter += Time.deltaTime;
                    // Works like the warm-up pulse: one squash per accumulated second, with the
                    // remainder carried over.
                    if (endTimerAnimationCounter >= 1.0f)
                    {
                        endTimerAnimationCounter -= 1.0f;
                        textEndTimer.transform.DOScale(new Vector3(1.2f, 0.8f), 0.05f).OnComplete(() =>
                        {
                            textEndTimer.transform.DOScale(new Vector3(0.8f, 1.2f), 0.05f).OnComplete(() =>
                            {
                                textEndTimer.transform.DOScale(1, 0.05f);
                            });
                        });
                    }
                }
            }


            // When time runs out, the end panel pops out after a 1-second delay, and the flag
            // keeps this from repeating.
            if (gameTimer <= 0 && !isPanelEndTimerFadingOut)
            {
                isPanelEndTimerFadingOut = true;

                var sequence = DOTween.Sequence();
                sequence.Insert(1f, panelEndTimer.transform.DOScale(0, 0.3f).SetEase(Ease.InBack));
                sequence.Insert(1f, canvasGroupEnd.DOFade(0, 0.1f));
            }
        }

        /// <summary>
        /// Keeps the player disabled on every frame after the round ends.
        /// </summary>
        void UpdateAllPlayersFunctionality()
        {
            if (!gameStarted) return;
            if (!gameEnded) return;
            player.DisableAllFunctionality();
        }

        /// <summary>
        /// The icon scales in over 0.5 seconds. From 1.1 seconds it grows to 1.5 while fading out,
        /// so it is invisible by about 1.35 seconds but stays active.
        /// </summary>
        void ShowSizeUp()
        {
            iconSizeUp.transform.localScale = Vector3.zero;
            canvasGroupSizeUp.alpha = 0;
            iconSizeUp.gameObject.SetActive(true);

            var sequence = DOTween.Sequence();
            sequence.Insert(0.0f, iconSizeUp.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack));
            sequence.Insert(0.0f, canvasGroupSizeUp.DOFade(1, 0.25f));

            // The interval stretches the sequence to 2.5 seconds, and the inserts at 1.1 seconds
            // fall inside that span.
            sequence.AppendInterval(2f);

            sequence.Insert(1.1f, iconSizeUp.transform.DOScale(1.5f, 0.5f));
            sequence.Insert(1.1f, canvasGroupSizeUp.DOFade(0, 0.25f));
        }

        void ShowSizeDown()
        {
            iconSizeDown.transform.localScale = Vector3.zero;
            canvasGroupSizeDown.alpha = 0;
            iconSizeDown.gameObject.SetActive(true);

            var sequence = DOTween.Sequence();
            sequence.Insert(0.0f, iconSizeDown.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack));
            sequence.Insert(0.0f, canvasGroupSizeDown.DOFade(1, 0.25f));

            sequence.AppendInterval(2f);

            sequence.Insert(1.1f, iconSizeDown.transform.DOScale(1.5f, 0.5f));
            sequence.Insert(1.1f, canvasGroupSizeDown.DOFade(0, 0.25f));
        }

        // private
        void EndGame()
        {
            Debug.Log("!$! SoloFlowController EndGame =========================");

            // With no player, nothing is recorded and gameEnded stays false.
            if (player == null) return;

            MissionManager.Instance.PlayGame();
            if (HolidayEventController.Instance != null && HolidayEventController.Instance.IsActive)
            {
                HolidayEventController.Instance.MissionPlayGame(GameController.Instance.CurrentPlayer.HighestFollowerCount);
                HolidayEventController.Instance.MissionPlayGameDifferentSkin(GameController.Instance.CurrentPlayerSkinId);
                HolidayEventController.Instance.MissionPlayGameDifferentCircle(GameController.Instance.CurrentPlayerColorId);
            }

            // The stored value is compared so that storage is written and saved only when the best
            // score improves.
            if (Five.SecurePrefs.GetInt("user_best_solo_score") < bestScore)
            {
                Five.SecurePrefs.SetInt("user_best_solo_score", bestScore);
                Albeza.AlbezaController.Instance.SaveProgress();
            }

            // gain experience
            var experienceGain = 2;
            var coinGain = 2;
            // The rewardThresholds are read as ascending follower counts, and at least three
            // are needed. With {100, 200, 300}, 150 followers earns 5, and 300 or more earns 20.
            if (player.FollowersCount < rewardThresholds[0])
            {
                experienceGain = 2;
                coinGain = 2;
            }
            else if (player.FollowersCount >= rewardThresholds[0] && player.FollowersCount < rewardThresholds[1])
            {
                experienceGain = 5;
                coinGain = 5;
            }
            else if (player.FollowersCount >= rewardThresholds[1] && player.FollowersCount < rewardThresholds[2])
            {
                experienceGain = 10;
                coinGain = 10;
            }
            else if (player.FollowersCount >= rewardThresholds[2])
            {
                experienceGain = 20;
                coinGain = 20;
            }

            // A positive start time means a buff is running. Ticks are 100-nanosecond units.
            var lastStart = Five.SecurePrefs.GetLong("user_buff_start");
            if (lastStart > 0)
            {
                if (System.DateTime.UtcNow.Ticks - lastStart < 6000000000) // 10 minutes
                {
                    // Integer division adds a quarter rounded down: 20 becomes 25, 5 becomes 6,
                    // and 2 stays 2.
                    experienceGain = experienceGain + (experienceGain / 4);
                    coinGain = coinGain + (coinGain / 4);
                }
                else
                {
                    // An expired buff is cleared, so this branch runs only once per buff.
                    Five.SecurePrefs.SetLong("user_buff_start", 0);
                    Albeza.AlbezaController.Instance.SaveProgress();
                }
            }

            var numberOfPlay = Five.SecurePrefs.AddInt("solo_play", 1);
            // Adds this round's progress to a running sum and divides by numberOfPlay to get an
            // average. For example, a sum of 2.0 over 4 plays stores 0.5, and GetWinRate returns
            // that value.
            var accWinRate = Five.SecurePrefs.GetFloat("acc_solo") + GetProgress;
            Five.SecurePrefs.SetFloat("acc_solo", accWinRate);
            var soloWinRate = accWinRate / numberOfPlay;
            Five.SecurePrefs.SetFloat("wr_solo_play", soloWinRate);

            // Only coins are stored here. The experience value is passed on to the chest and
            // result screens.
            Five.SecurePrefs.AddLong("tk_coin", coinGain);
            Albeza.AlbezaController.Instance.SaveProgress();

            // This is set after all storage writes. It stops the timer and progress updates and
            // the follower-target check, and it makes Update disable the player.
            gameEnded = true;
            OnGameEndedEvent?.Invoke(1);

            AudioManager.Instance.Play(sfxWin);

            // Either the chest comes first and its close callback opens the result screen, or the
            // result screen opens directly.
            if (GameController.Instance.ShouldShowChest)
            {
                ShowChestScreen(experienceGain, coinGain, endDelay);
            }
            else
            {
                ShowResultScreen(GetProgress, experienceGain, coinGain, endDelay, rewardThresholds);
            }

            Albeza.Tracker.Instance.Log("player.endGame", Albeza.Tracker.PayloadBasic(), AppController.PayloadEndGame(coinGain, 1, player.killCount));
        }

        private void ShowChestScreen(int experienceGain, int coinGain, float delay)
        {
            StartCoroutine(ShowChestScreenCoroutine(experienceGain, coinGain, delay));
        }

        IEnumerator ShowChestScreenCoroutine(int experienceGain, int coinGain, float delay)
        {
            yield return Wait.For(delay);
            // Loads the chest scene additively and then polls every frame until its controller
            // registers.
            SceneManager.LoadScene("Chest", LoadSceneMode.Additive);
            while (ChestController.Instance == null) yield return null;
            // The result screen gets zero delay because endDelay already passed before the chest
            // opened.
            ChestController.Instance.InitializeAndShow(() =>
            {
                ShowResultScreen(GetProgress, experienceGain, coinGain, 0, rewardThresholds);
            });
        }

        public override float GetWinRate()
        {
            // Returns the average progress that EndGame stored.
            return Five.SecurePrefs.GetFloat("wr_solo_play");
        }


        private void ShowResultScreen(float progress, int experienceGain, int coinGain, float delay, int[] rewardThresholds)
        {
            StartCoroutine(ShowResultScreenCoroutine(progress, experienceGain, coinGain,delay, rewardThresholds));
        }

        IEnumerator ShowResultScreenCoroutine(float progress, int experienceGain, int coinGain, float delay, int[] rewardThresholds)
        {
            yield return Wait.For(delay);
            MainController.Instance.DimBackgroundMusic(false);
            // The follower count is read when the screen shows, not when EndGame ran.
            ResultSoloController.Instance.InitializeUserInterface(player.FollowersCount, progress, experienceGain, coinGain, rewardThresholds);
            ResultSoloController.Instance.ShowUserInterface(allInstantiatedObject);
        }

        private void LoadResultScreen()
        {
            StartCoroutine(LoadResultScreenCoroutine());
        }

        IEnumerator LoadResultScreenCoroutine()
        {
            // The scene is loaded additively so it joins the game scene instead of replacing it.
            // The coroutine waits until the controller exists before initializing it.
            SceneManager.LoadScene("ResultSolo", LoadSceneMode.Additive);
            while (ResultSoloController.Instance == null) yield return null;
            ResultSoloController.Instance.InitializeUserInterface();
        }
    }
}
