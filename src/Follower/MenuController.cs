/*
 * Runs the main menu scene: it builds the menu interface, queues popups after the screen fades in,
 * and routes menu buttons to other scenes. Start waits for the fade to finish, then shows the
 * interface and creates an action queue. It adds a buff popup, a gacha scene and a promo popup to
 * that queue in that order, and Update advances the queue every frame. Static flags outlive scene
 * reloads, so the first-launch logging and the buff check happen once per process. The nested
 * UserInterface animates the widgets in and out with DOTween. It records each widget's resting
 * transform once and reuses it as the target for every later Show.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Follower
{
    /// <summary>
    /// Scene-scoped singleton for the menu controller; other menu code reaches this instance
    /// through the base class.
    /// </summary>
    public class MenuController : Five.SceneSingleton<MenuController>
    {
        // User interface reference.
        public UserInterface userInterface;
        /// <summary>
        /// Time in whole seconds of the last queued promo; ShowPromoPopupIfAvailable replaces the
        /// initial value with the stored one before using it.
        /// </summary>
        private long lastPromoShown = -10000;

        /// <summary>
        /// Map backdrops, one per level; SetMapMenu activates the entry for the stored level and
        /// needs at least one element.
        /// </summary>
        public GameObject[] maps;

        private string playerName;
        /// <summary>
        /// Set from outside before the menu loads; LoadGacha consumes it, queuing the gacha scene
        /// once and clearing the flag.
        /// </summary>
        public static bool loadGacha = false;
        /// <summary>
        /// Static, so it stays false across later menu reloads in the same process.
        /// </summary>
        private static bool isFirstLaunch = true;
        /// <summary>
        /// Static, so the buff check in ShowBuff runs at most once per process.
        /// </summary>
        private static bool isFirstBuff = true;

        private List<PromoInfo> promoInfoList;

        /// <summary>
        /// A promo scene with a predicate; ShowPromoPopupIfAvailable drops entries whose predicate
        /// is false.
        /// </summary>
        struct PromoInfo
        {
            public string sceneName;
            public System.Func<bool> isAllowed;
        }

        /// <summary>
        /// Null until the fade-in callback in Start creates it; Update skips it until then.
        /// </summary>
        private Five.ActionQueue actions;

        protected override void Awake()
        {
            Debug.Log("!$! MenuController Awake ======================");
            
            base.Awake();

            promoInfoList = new List<PromoInfo>();
            // Looked up once here and captured by the predicate below, so each call to isAllowed
            // checks the same bundle object.
            ShopBundle shopBundle = Follower.Shop.GetBundle("bundle.winter2018");

            promoInfoList.Add(new PromoInfo {
                sceneName = "BundlePromoWinter2018",
                isAllowed = delegate ()
                {
                    // Allowed only while the bundle is unbought and its limited promo window is
                    // open; the casts assume the bundle is a ShopBundleLimited.
                    return
                        !Five.Singleton<AppController>.Instance.IsBundleBought("bundle.winter2018")
                        && ((ShopBundleLimited)shopBundle).IsLimitedPromoStarted()
                        && !((ShopBundleLimited)shopBundle).IsLimitedPromoExpired();
                }
            });

            // Object.FindObjectsOfType returns only active objects, so objects that are already
            // inactive are not matched here.
            GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

            foreach (GameObject go in objects)
            {

                // Exact name match for the mode button, substring match for anything whose name
                // contains "Ads".
                if (go.name.Equals(@"Mode Button") || go.name.Contains("Ads"))
                {
                    go.SetActive(false);
                }
            }
        }

        void OnEnable()
        {
            Debug.Log("!$! MenuController OnEnable =============================");

            playerName = Five.SecurePrefs.GetString("player_name");

            // A missing or empty stored name falls back to a fixed default name.
            if (playerName == string.Empty)
            {
                playerName = "小明";
            }

            // Writes the name back, so the default is saved after the first time the scene is
            // enabled.
            Five.SecurePrefs.SetString("player_name", playerName);

            Five.Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
        }

        private void Start()
        {
            Debug.Log("!$! MenuController Start ====================================================================");
            
            // Flushes queued tracker logs and logs the gameplay-ready event only on the first menu
            // start of the process.
            if (isFirstLaunch)
            {
                isFirstLaunch = false;

                Albeza.Tracker tracker = Five.Singleton<Albeza.Tracker>.Instance;

                tracker.FlushLogQueue();
                tracker.Log("ui.gameplayReady", Albeza.Tracker.PayloadBasic());
            }

            // Work that needs the screen visible runs in the fade's completion callback, not in
            // Start itself.
            FadeController.Hide(delegate
            {
                ShowUserInterface();

                // A fresh queue on each menu start, so actions left from an earlier visit are
                // dropped.
                actions = new Five.ActionQueue();

                // The enqueue order sets the popup order: buff, then gacha, then promo.
                ShowBuff();
                LoadGacha();
                ShowPromoPopupIfAvailable();
            });

            // The AndroidJavaClass is disposed right after its single static call to release the
            // Java reference.
            AndroidJavaClass bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
            bridge.CallStatic("mediaLoadBannerLoop", false);
            bridge.Dispose();

            // GetComponentsInChildren includes the object itself, so every descendant is logged
            // once under each of its ancestors.
            foreach (Transform child in GetComponentsInChildren<Transform>())
            {
                Debug.Log("!$! **************************** " + child.name);

                foreach (Transform descendant in child.GetComponentsInChildren<Transform>())
                {
                    Debug.Log("!$! &&&&&&  " + descendant.name);
                }

                Debug.Log("!$! end **************************** " + child.name);
            }

            Debug.Log("!$! end MenuController Start ====================================================================");
        }

        private void ShowDailyChallenge()
        {
            // Queues the daily challenge scene only while the holiday mission can be claimed.
            if (Five.Singleton<HolidayEventController>.Instance.MissionStatus == MissionStatus.Claimable)
            {
                actions.Enqueue(new Five.ActionQueue.Action
                {
                    start = delegate ()
                    {
                        SceneManager.LoadScene("DailyChallenge", LoadSceneMode.Additive);
                    },
                    completed = delegate ()
                    {
                        // Counts as done as soon as it starts; the gacha action below instead
                        // waits on GachaController.done.
                        return true;
                    }
                });
            }
        }

        private void ShowBuff()
        {
            // Remote switch; any value of zero or below blocks the buff popup.
            int isBuffPopUpEnable = Five.RemoteVars.Get<int>("popup_buff", "is_enable");

            bool buffAllowed = false;

            // Needs the remote switch, the first check this process and a session id of at least
            // 2.
            if (isBuffPopUpEnable > 0 && isFirstBuff && Five.SecurePrefs.GetInt("session_id") >= 2)
            {
                long buffStart = Five.SecurePrefs.GetLong("user_buff_start");

                Debug.Log("User buff start: " + buffStart);

                if (buffStart > 0)
                {
                    // DateTime ticks are 100 ns, so 6,000,000,000 ticks is 600 seconds; the buff
                    // shows again 10 minutes after the stored start.
                    if (System.DateTime.UtcNow.Ticks - buffStart >= 6000000000L)
                    {
                        // Clearing the start lets the else branch allow the buff on a later check.
                        Five.SecurePrefs.SetLong("user_buff_start", 0);
                        Five.Singleton<Albeza.AlbezaController>.Instance.SaveProgress();

                        buffAllowed = true;
                    }
                }
                else
                {
                    buffAllowed = true;
                }

                // Set whether or not the buff was allowed, so the check is not repeated this
                // process.
                isFirstBuff = false;
            }

            if (buffAllowed)
            {
                actions.Enqueue(new Five.ActionQueue.Action
                {
                    start = delegate ()
                    {
                        SceneManager.LoadScene("Buff", LoadSceneMode.Additive);
                    },
                    completed = delegate ()
                    {
                        return true;
                    }
                });
            }
        }

        private void LoadGacha()
        {
            if (loadGacha)
            {
                actions.Enqueue(new Five.ActionQueue.Action
                {
                    start = delegate ()
                    {
                        SceneManager.LoadScene("Gacha", LoadSceneMode.Additive);
                    },
                    completed = delegate ()
                    {
                        // The queue waits on this until the gacha controller reports it is done.
                        return Five.SceneSingleton<GachaController>.Instance.done;
                    }
                });

                // Cleared so a later menu load does not show the gacha again unless something sets
                // the flag.
                loadGacha = false;
            }
        }

        private void Update()
        {
            // Null until the fade-in callback has run.
            if (actions != null)
            {
                actions.Update();
            }

            userInterface.Update();
        }

        #region User Interface

        /// <summary>
        /// Initializes the main menu user iterface.
        /// </summary>
        public void InitializeUserInterface()
        {
        }

        public void ShowUserInterface()
        {
            SetMapMenu();
            userInterface.Show();
        }

        private void HideUserInterface(System.Action<bool> callback)
        {
            StartCoroutine(HideUserInterfaceCoroutine(callback));
        }

        /// <summary>
        /// Runs the hide tweens and calls the callback after one animationDuration. The top bar
        /// tween lasts four times as long and the side bars twice as long, so those may still be
        /// moving when the callback runs.
        /// </summary>
        private IEnumerator HideUserInterfaceCoroutine(System.Action<bool> callback)
        {
            userInterface.Hide();

            yield return new WaitForSeconds(userInterface.animationDuration);

            callback(true);
        }

        public void ShowPromoPopup(string sceneName)
        {
            // A null or empty scene name does nothing.
            if (sceneName == null || sceneName == string.Empty)
            {
                return;
            }

            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        public void ShowPromoPopupIfAvailable()
        {
            bool queued = false;
            // The stored value is the clock's time in seconds, so the gap holds across app launches.
            long now = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerSecond;
            // Read from storage on every call, so the field holds the persisted time, not a value
            // kept in memory.
            lastPromoShown = Five.SecurePrefs.GetLong("LastPromoShown");

            // Needs session 2 or later, at least 3 wins and more than 180 seconds (3 minutes)
            // since the last queued promo.
            if (Five.SecurePrefs.GetInt("session_id") >= 2
                && Five.SecurePrefs.GetInt("rate_total_win") >= 3
                && now - lastPromoShown > 180
            )
            {
                // The index only advances when nothing is removed, so the entry that slides into
                // slot i is tested too; disallowed promos are dropped from the list for good.
                for (int i = 0; i < promoInfoList.Count;)
                {
                    if (!promoInfoList[i].isAllowed())
                    {
                        promoInfoList.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }

                if (promoInfoList.Count > 0)
                {
                    // Picks entry 10 when the list has more than 10 entries and entry 0 otherwise;
                    // with one allowed promo, entry 0 is queued.
                    int lastPromoIndex = 10;

                    if (lastPromoIndex >= promoInfoList.Count)
                    {
                        lastPromoIndex = 0;
                    }

                    PromoInfo promoInfo = promoInfoList[lastPromoIndex];
                    actions.Enqueue(new PromoAction(promoInfo.sceneName));
                    queued = true;
                }

                // The time is stored only when a promo is queued, so a call with no allowed promo
                // does not restart the 180-second gap.
                if (queued)
                {
                    lastPromoShown = now;
                    Five.SecurePrefs.SetLong("LastPromoShown", lastPromoShown);
                }
            }
        }

        public void ShowEventReward(string id)
        {
            // Input stays off until the hide animation finishes, and is turned back on just before
            // the next scene opens.
            Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

            HideUserInterface(done =>
            {
                Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                // The reward id is passed only after the EventReward scene is loaded, through the
                // scene-load callback.
                Five.Singleton<Five.AdditiveSceneManager>.Instance.ShowScene("EventReward", delegate (bool success, Scene scene)
                {
                    Five.SceneSingleton<EventRewardController>.Instance.Show(id);
                });
            });
        }

        /// <summary>
        /// Shows the settings menu and then hides main menu user interface.
        /// </summary>
        public void Settings()
        {
            // Same pattern as the other selectors: block input, hide the menu, then re-enable
            // input and open the named scene additively.
            Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

            HideUserInterface(done =>
            {
                Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                Five.Singleton<Five.AdditiveSceneManager>.Instance.ShowScene("Settings");
            });
        }

        /// <summary>
        /// Shows the shop.
        /// </summary>
        public void Shop()
        {
            Five.Singleton<AppController>.Instance.OpenShop();
        }

        /// <summary>
        /// Shows the game mode selection and then hides main menu user interface.
        /// </summary>
        public void GameModeSelector()
        {
            Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

            HideUserInterface(done =>
            {
                Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                Five.Singleton<Five.AdditiveSceneManager>.Instance.ShowScene("GameModeSelector");
            });
        }

        /// <summary>
        /// Shows the cosmetic selection and then hides main menu user interface.
        /// </summary>
        public void CosmeticSelector()
        {
            Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

            HideUserInterface(done =>
            {
                Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                Five.Singleton<Five.AdditiveSceneManager>.Instance.ShowScene("Cosmetics");
            });
        }

        /// <summary>
        /// Shows the Map selection and then hides main menu user interface.
        /// </summary>
        public void MapsSelector()
        {
            Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

            HideUserInterface(done =>
            {
                Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                Five.Singleton<Five.AdditiveSceneManager>.Instance.ShowScene("MapSelector");
            });
        }

        public void SetMapMenu()
        {
            // Maps the stored level scene name to a 1-based map index; any other name leaves it at
            // 0.
            var sceneName = Five.SecurePrefs.GetString("user_map_scene_name");

            int mapValue = 0;

            if (sceneName == "Level1" || sceneName == "Level1_new")
            {
                mapValue = 1;

            }else if (sceneName == "Level2")
            {
                mapValue = 2;

            }else if (sceneName == "Level3")
            {
                mapValue = 3;
            }

            // For example, "Level2" gives 2, so maps[1] is activated and every other entry is
            // deactivated.
            if (mapValue >= 1 && mapValue <= maps.Length)
            {
                for (int i = 0; i < maps.Length; i++)
                {
                    if (i != (mapValue - 1))
                    {
                        maps[i].SetActive(false);
                    }
                }

                maps[mapValue-1].SetActive(true);
            }else
            {
                // Unknown names, or an index past the array, only activate maps[0] and leave the
                // other entries as they were.
                maps[0].SetActive(true);
            }
        }

        /// <summary>
        /// Loads the loading scene after a small hide animation on user interface.
        /// </summary>
        public void LoadLoadingScene()
        {
            // The hide is not awaited; the fade runs at the same time.
            HideUserInterface(delegate (bool done) { });
            Five.SceneSingleton<MainController>.Instance.DimBackgroundMusic(false);

            // The Loading scene is added only after the fade covers the screen.
            FadeController.Show(delegate
            {
                SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
            }
            );
        }

        public void LoadGameScene()
        {
            Debug.Log("!$! MenuController LoadGameScene ===================================");

            // Text typed in the tag field wins; an empty field keeps the name loaded in OnEnable.
            var enteredName = userInterface.PlayerTagValue();
            if (string.IsNullOrEmpty(enteredName)){
                enteredName = playerName;
            }
            Five.SecurePrefs.SetString("player_name", enteredName);
            Five.Singleton<Albeza.AlbezaController>.Instance.SaveProgress();

            FadeController.Show(delegate
            {
                // Avoids loading a second copy of Game if it is already loaded.
                if (!SceneManager.GetSceneByName("Game").isLoaded)
                {
                    SceneManager.LoadScene("Game", LoadSceneMode.Additive);
                }

                // Unloading Menu also removes this controller's scene; these calls run inside the
                // fade callback after the Game scene is requested.
                SceneManager.UnloadSceneAsync("Loading");
                SceneManager.UnloadSceneAsync("Menu");
            }
            );
        }


        /// <summary>
        /// Everytime the gdpr applicable is changed, update the UI
        /// </summary>
        public void UpdateGDPRUI()
        {
            userInterface.UpdateGDPRUI();
        }

        public void UpdateGDPRUIWait()
        {
            StartCoroutine(UpdateGDPRUIWaitCoroutine());
        }

        private IEnumerator UpdateGDPRUIWaitCoroutine()
        {
            // Polls once per frame until the GDPR controller's scene instance is gone, then
            // refreshes the panel.
            while (Five.SceneSingleton<GDPRController>.Instance != null)
            {
                yield return null;
            }

            userInterface.UpdateGDPRUI();
        }

        /// <summary>
        /// Displays the gdpr consent
        /// </summary>
        public void ShowGDPR()
        {
            Five.Singleton<AppController>.Instance.ShowGDPR();
        }
        #endregion

        [System.Serializable]
        public class UserInterface : BaseUserInterface
        {
            /// <summary>
            /// Idle-animation settings saved per player so ShowPlayers can restore them after the
            /// entry animation.
            /// </summary>
            private struct IdleData
            {
                public float minTimer;
                public float maxTimer;
                public float power;
            }

            [System.Serializable]
            public class TopBar
            {
                public RectTransform itself;
                public RectTransform settingButton;

                public PanelExperience playerExperience;
                public RectTransform playerCoin;
            }

            [System.Serializable]
            public class PlayerTag
            {
                public RectTransform itself;
                public TMP_InputField tagValue;

                public void Initialize(string tag)
                {
                    tagValue.text = tag;
                    // The field starts non-interactive, and the end-edit listener is added again
                    // on every Initialize call.
                    tagValue.enabled = false;
                    tagValue.onEndEdit.AddListener(UpdatePlayerName);
                }

                public string TagValueText()
                {
                    Debug.Log("!$! MenuController UserInterface PlayerTag TagValueText ==============================");
                    return tagValue.text;
                }

                private void UpdatePlayerName(string text)
                {
                    Debug.Log("!$! MenuController UserInterface PlayerTag UpdatePlayerName ====" + text);
                    
                    // Empty edits are ignored, so the stored name is never blanked from here.
                    if (!string.IsNullOrEmpty(text))
                    {
                        Five.SecurePrefs.SetString("player_name", text);
                        Five.Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
                    }
                }
            }

            [System.Serializable]
            public class PlayButton
            {
                public RectTransform itself;

                public TextMeshProUGUI highScoreValue;

                public void Initialize()
                {
                    itself.GetComponentInChildren<TMP_Text>().text = "开始";

                    var gameMode = Five.SecurePrefs.GetInt("user_game_mode");
                    // Mode 0 shows the long classic best score, mode 1 the float solo best; any
                    // other mode leaves the high-score text unchanged.
                    if (gameMode == 0)
                    {
                        highScoreValue.text = "经典模式-最佳: " + Five.Extensions.Format(Five.SecurePrefs.GetLong("user_best_classic_score"));
                    }
                    else if (gameMode == 1)
                    {
                        highScoreValue.text = "单人模式-最佳:" + Five.Extensions.Format(Five.SecurePrefs.GetFloat("user_best_solo_score"));
                    }
                }
            }

            // Top Bar
            public TopBar topBar;

            // Elements
            public RectTransform title;
            public TextMeshProUGUI welcomeText;
            public PlayerTag playerTag;
            public PlayButton playButton;
            public RectTransform leftBar;
            public RectTransform rightBar;
            public RectTransform bottomBar;

            public RectTransform panelCrossPromo;
            public RectTransform panelButtons;
            public GridLayoutGroup panelButtonsGrid;
            public RectTransform buttonNoAds;
            public RectTransform panelGDPR;

            public PlayerMeshUpdater[] playerMeshes;
            public PlayerFaceUpdater[] playerFaces;
            public PlayerRadiusDrawer playerCircleRadius;

            // Player FollowerIdleAnimationComponent to disable while splaying.
            private List<FollowerIdleAnimationComponent> allPlayerIdleComponent;
            private List<IdleData> originalIdleComponentValues;
            private List<Vector3> allPlayerOriginalPos;
            private List<Vector3> allPlayerOriginalScale;
            private float playerAnimationYOffset = 0.5f;
            private float originalCircleRadius;

            /// <summary>
            /// Keeps track of the original anchored position of the top bar.
            /// Used to animate the sweeping effect.
            /// </summary>
            private Vector3 originalPositionTopBar;
            private Vector3 originalScaleTitle;
            private Quaternion originalRotationTitle;
            private Color originalColorWelcomeText;
            private Vector3 originalScalePlayerTag;
            private Vector3 originalScalePlayButton;
            private Vector3 originalPositionLeftBar;
            private Vector3 originalPositionRightBar;
            private Vector3 originalPositionBottomBar;

            private bool isInitialized;

            /// <summary>
            /// Refreshes the name, play button and experience on every call, but captures the
            /// resting transforms and hides the widgets only on the first call. A second capture
            /// would record the hidden zero or off-screen values as the targets Show animates to.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();

                // Toggling the bottom bar makes the GridLayoutGroup report correct preferred sizes
                bottomBar.gameObject.SetActive(false);
                bottomBar.gameObject.SetActive(true);

                var playerName = Five.SecurePrefs.GetString("player_name");
                var playerExp = Five.SecurePrefs.GetLong("user_exp");

                playerTag.Initialize(playerName);
                playButton.Initialize();

                Debug.Log("!$! UserInterface Initialize ==============" + playButton.ToString());

                topBar.playerExperience.Initialize(playerExp);

                if (isInitialized)
                {
                    return;
                }

                originalCircleRadius = playerCircleRadius.radius;

                // The circle starts at radius 0 and ShowPlayers grows it back to the captured
                // radius.
                playerCircleRadius.radius = 0;

                allPlayerIdleComponent = new List<FollowerIdleAnimationComponent>(playerMeshes.Length);
                originalIdleComponentValues = new List<IdleData>(playerMeshes.Length);
                allPlayerOriginalPos = new List<Vector3>(playerMeshes.Length);
                allPlayerOriginalScale = new List<Vector3>(playerMeshes.Length);

                for (int i = 0; i < playerMeshes.Length; i++)
                {
                    PlayerMeshUpdater player = playerMeshes[i];
                    // Each player mesh needs a FollowerIdleAnimationComponent on itself or a
                    // parent.
                    FollowerIdleAnimationComponent idleComponent = playerMeshes[i].GetComponentInParent<FollowerIdleAnimationComponent>();

                    originalIdleComponentValues.Add(new IdleData
                    {
                        minTimer = idleComponent.minAnimationTimer,
                        maxTimer = idleComponent.maxAnimationTimer,
                        power = idleComponent.jumpPower
                    });

                    // Idle animation stays off until each player's entry tween completes in
                    // ShowPlayers.
                    idleComponent.systemEnabled = false;
                    allPlayerIdleComponent.Add(idleComponent);
                    allPlayerOriginalPos.Add(player.transform.localPosition);
                    allPlayerOriginalScale.Add(player.transform.localScale);

                    // Players start invisible; list index i matches playerMeshes[i] across all
                    // four lists.
                    player.transform.localScale = Vector3.zero;
                }

                // Each helper's return value is kept as the resting state that Show tweens back
                // to.
                originalPositionTopBar = topBar.itself.SetToTopAnchored();
                originalPositionLeftBar = leftBar.SetToLeftAnchored();
                originalPositionRightBar = rightBar.SetToRightAnchored();
                originalPositionBottomBar = bottomBar.SetToBottomAnchored();

                originalScaleTitle = title.SetToZeroScale();
                originalRotationTitle = title.SetToZeroRotation();
                originalColorWelcomeText = welcomeText.SetToTransparent();
                originalScalePlayerTag = playerTag.itself.SetToZeroScale();
                originalScalePlayButton = playButton.itself.SetToZeroScale();

                // Pushes the top bar a further three screen heights up, so it sweeps in from far
                // above.
                topBar.itself.localPosition += Vector3.up * Screen.height * 3;

                isInitialized = true;
            }

            public override float Show()
            {
                // Input stays disabled until the bottom bar, the last tween, completes.
                Five.Singleton<Albeza.AlbezaController>.Instance.DisableInput();

                float delay = base.Show();

                // Times are offsets into one sequence. With base delay 0 and animationDuration
                // 0.4, the steps start at 0, 0.4, 0.45, 0.55, 0.75 and 0.95, and the method
                // returns 1.15.
                Sequence sequence = DOTween.Sequence();

                // The title overshoots to 115% scale, then settles back over 0.1 seconds.
                sequence.Insert(delay, title.gameObject.Show(title.DOScale(originalScaleTitle * 1.15f, this.animationDuration)));
                delay += this.animationDuration;
                sequence.Insert(delay, title.gameObject.Show(title.DOScale(originalScaleTitle, 0.1f)));

                // Players appear only once the top bar has landed.
                sequence.Insert(delay, topBar.itself.gameObject.Show(topBar.itself.DOLocalMove(originalPositionTopBar, animationDuration)).OnComplete(delegate
                {
                    ShowPlayers();
                }));

                delay += 0.05f;
                sequence.Insert(delay, welcomeText.gameObject.Show(welcomeText.DOFade(originalColorWelcomeText.a, animationDuration / 2)));
                sequence.Insert(delay, leftBar.gameObject.Show(leftBar.DOAnchorPos(originalPositionLeftBar, this.animationDuration)));
                sequence.Insert(delay, rightBar.gameObject.Show(rightBar.DOAnchorPos(originalPositionRightBar, this.animationDuration)));

                delay += 0.1f;
                sequence.Insert(delay, playerTag.itself.gameObject.Show(playerTag.itself.DOScale(originalScalePlayerTag, this.animationDuration)));
                delay += animationDuration / 2;
                sequence.Insert(delay, playButton.itself.gameObject.Show(playButton.itself.DOScale(originalScalePlayButton, this.animationDuration)));

                delay += animationDuration / 2;
                // Input comes back only when this last tween completes.
                sequence.Insert(delay, bottomBar.gameObject.Show(bottomBar.DOAnchorPos(originalPositionBottomBar, this.animationDuration)).OnComplete(() =>
                {
                    Five.Singleton<Albeza.AlbezaController>.Instance.EnableInput();
                }));
                delay += animationDuration / 2;

                UpdateGDPRUI();
                if (Five.Singleton<AppController>.Instance.shouldShowGDPR)
                {
                    Five.Singleton<AppController>.Instance.ShowGDPR();
                }

                // Total timeline length including the final half-duration pad, so callers can wait
                // for the whole entry.
                return delay;
            }

            public override float Hide()
            {
                base.Hide();

                // Moves one screen height above the resting point, not back to the three-height
                // start used in Initialize.
                topBar.itself.gameObject.Hide(topBar.itself.DOAnchorPos(originalPositionTopBar + Vector3.up * Screen.height, animationDuration * 4));

                title.gameObject.Hide(title.DOScale(0f, this.animationDuration));
                welcomeText.gameObject.Hide(welcomeText.DOFade(0f, this.animationDuration));
                playerTag.itself.gameObject.Hide(playerTag.itself.DOScale(0f, this.animationDuration));
                playButton.itself.gameObject.Hide(playButton.itself.DOScale(0f, this.animationDuration));
                title.gameObject.Hide(title.DOScale(0f, this.animationDuration));

                leftBar.gameObject.Hide(leftBar.DOAnchorPos(originalPositionLeftBar + Vector3.left * Screen.width, this.animationDuration * 2));
                rightBar.gameObject.Hide(rightBar.DOAnchorPos(originalPositionRightBar + Vector3.right * Screen.width, this.animationDuration * 2));
                bottomBar.gameObject.Hide(bottomBar.DOAnchorPos(originalPositionBottomBar + Vector3.down * Screen.height, this.animationDuration * 2));

                HidePlayers();

                // Returns a single duration although the bars take two or four times as long.
                return animationDuration;
            }

            public string PlayerTagValue()
            {
                Debug.Log("!$! PlayerTagValue ===========" + playerTag.TagValueText());
                return playerTag.TagValueText();
            }

            private void ShowPlayers()
            {
                playerCircleRadius.UpdateColor(Five.SecurePrefs.GetString("user_equipped_circle"));

                for (int i = 0; i < playerMeshes.Length; i++)
                {
                    PlayerMeshUpdater player = playerMeshes[i];
                    PlayerFaceUpdater face = playerFaces[i];

                    player.UpdateMesh(Five.SecurePrefs.GetString("user_equipped_cosmetic"));
                    face.UpdateFace(Five.SecurePrefs.GetString("user_equipped_face"));

                    // Each player is lifted by playerAnimationYOffset, then drops back to its
                    // recorded position over 0.25 seconds.
                    player.transform.localPosition = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y + playerAnimationYOffset, player.transform.localPosition.z);
                    player.transform.localScale = Vector3.zero;

                    // Finishes running tweens at once (such as HidePlayers' shrink), so the scale
                    // set next is not overwritten.
                    player.transform.DOComplete();

                    // The index is copied so each completion callback uses its own player's index,
                    // not the shared loop variable.
                    int currentIndex = i;

                    player.transform.localScale = allPlayerOriginalScale[i];
                    player.transform.DOLocalMove(allPlayerOriginalPos[i], 0.25f)
                    .OnComplete(() =>
                    {
                        FollowerIdleAnimationComponent idleComp = allPlayerIdleComponent[currentIndex];
                        IdleData idleOriginalValue = originalIdleComponentValues[currentIndex];

                        idleComp.minAnimationTimer = idleOriginalValue.minTimer;
                        idleComp.maxAnimationTimer = idleOriginalValue.maxTimer;
                        idleComp.jumpPower = idleOriginalValue.power;

                        idleComp.systemEnabled = true;
                    });
                }

                // The circle radius grows from its current value to the captured original with an
                // OutBack overshoot.
                DOTween.To(() => { return playerCircleRadius.radius; }, x => { playerCircleRadius.radius = x; }, originalCircleRadius, 0.25f).SetEase(Ease.OutBack);
            }

            private void HidePlayers()
            {
                // Idle animation stops first, so it does not move players while they shrink.
                for(int i =0; i < allPlayerIdleComponent.Count;++i)
                {
                    allPlayerIdleComponent[i].systemEnabled = false;
                }

                for (int i = 0; i < playerMeshes.Length; i++)
                {
                    // Each mesh shrinks to zero after 0.05 seconds; ShowPlayers later completes
                    // this tween before rescaling.
                    playerMeshes[i].transform.DOScale(0f, 0.25f).SetEase(Ease.InBack).SetDelay(0.05f);
                }

                DOTween.To(() => { return playerCircleRadius.radius; }, x => { playerCircleRadius.radius = x; }, 0, 0.25f).SetEase(Ease.InBack);
            }

            public void UpdateGDPRUI()
            {
                // Hidden by default; shown only when all conditions below hold.
                panelGDPR.gameObject.SetActive(false);

                if (!Five.Singleton<Albeza.AlbezaController>.Instance.AnalyticsConsent || !Five.Singleton<Albeza.AlbezaController>.Instance.AdsConsent)
                {
                    // Needs a missing analytics or ads consent, no open GDPR controller scene, and
                    // GDPR applying to this user.
                    if (Five.SceneSingleton<GDPRController>.Instance == null && Five.Singleton<Albeza.AlbezaController>.Instance.IsGDPRApplicable)
                    {
                        panelGDPR.gameObject.SetActive(true);
                    }
                }
            }

            public void Update()
            {
                // Checked every frame, so the consent screen opens as soon as the flag is set.
                if (Five.Singleton<AppController>.Instance.shouldShowGDPR)
                {
                    Five.Singleton<AppController>.Instance.ShowGDPR();
                }

                // Without ads, the cross-promo panel is hidden and the button grid is recentred
                // with up to 10 per row.
                if (Five.Singleton<Albeza.AlbezaController>.Instance.HasRemoveAds)
                {
                    panelCrossPromo.gameObject.SetActive(false);
                    panelButtons.anchoredPosition = new Vector2(0.0f, panelButtons.anchoredPosition.y);
                    panelButtonsGrid.constraintCount = 10;
                }
                else
                {

                    // The cross-promo panel hides during a fade, with more than two scenes loaded
                    // or with input off, and reappears only when none of these hold and exactly
                    // two scenes are loaded.
                    if (panelCrossPromo.gameObject.activeSelf &&
                        (Five.Singleton<FadeController>.Instance.isFading || SceneManager.sceneCount > 2 || !Five.Singleton<Albeza.AlbezaController>.Instance.IsInputEnabled))
                    {
                        panelCrossPromo.gameObject.SetActive(false);

                    }
                    else if (!panelCrossPromo.gameObject.activeSelf && !Five.Singleton<FadeController>.Instance.isFading && SceneManager.sceneCount == 2 && Five.Singleton<Albeza.AlbezaController>.Instance.IsInputEnabled)
                    {
                        panelCrossPromo.gameObject.SetActive(true);
                    }

                    // With ads, the buttons shift 265 units right and wrap at 2 per row beside the
                    // cross-promo panel.
                    panelButtons.anchoredPosition = new Vector2(265.0f, panelButtons.anchoredPosition.y);
                    panelButtonsGrid.constraintCount = 2;

                    if (!buttonNoAds.gameObject.activeSelf)
                    {
                        buttonNoAds.gameObject.SetActive(true);
                    }
                }

                buttonNoAds.gameObject.SetActive(false);
            }
        }
    }
}
