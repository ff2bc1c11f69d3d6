using System.Collections.Generic;
using Albeza;
using Five;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Follower
{
    /// <summary>
    /// The app itself, in the base scene "Main" (never unloaded): the boot (catalogues, first-run
    /// defaults, the session count, then the menu), the shop, GDPR and rate-us screens, the custom
    /// pop-ups, and the analytics payloads.
    /// </summary>
    public class AppController : Singleton<AppController>
    {
        /// <summary>
        /// The rank names by level, from level 0; later levels keep the last name.
        /// </summary>
        private static readonly string[] RankNames =
        {
            "Rookie", "Hotshot", "VIP", "Superstar", "World Star", "Icon", "Legend",
        };

        private static readonly Mission.Objective[] WatchAdsObjectives =
        {
            Mission.Objective.WatchAds3,
            Mission.Objective.WatchAds5,
            Mission.Objective.WatchAds10,
            Mission.Objective.WatchAds15,
            Mission.Objective.WatchAds20,
            Mission.Objective.WatchAds25,
        };

        private const string SceneGDPR = "GDPR";
        private const string FirstCosmetic = "cosmetic_1";
        private const string FirstFace = "face_1";
        private const string FirstCircle = "circle_1";
        private const string BundleBoughtPrefix = "user_bundle_";

        /// <summary>
        /// The catalogues are static and their Init throws when called twice, so they are set up
        /// once per process even if the app object is made again.
        /// </summary>
        private static bool cataloguesInitialized;

        /// <summary>
        /// The pop-up that QueueCustomPopup shows: a panel with an icon and a text. Optional.
        /// </summary>
        [Header("Custom pop-up")]
        public RectTransform customPopup;
        public Image customPopupIcon;
        public TextMeshProUGUI customPopupText;
        public float customPopupDuration = 2f;

        /// <summary>
        /// True while the GDPR consent screen is still to be shown; ShowGDPR clears it.
        /// </summary>
        [HideInInspector]
        public bool shouldShowGDPR;

        /// <summary>
        /// Raised when a store purchase of anything but coins is validated.
        /// </summary>
        public event System.Action OnReceiptValidatedExceptCoin;

        private class CustomPopup
        {
            public Sprite icon;
            public string text;
        }

        /// <summary>
        /// The frame each scene was last asked for in; a load completes on the next frame.
        /// </summary>
        private readonly Dictionary<string, int> sceneRequestFrames = new Dictionary<string, int>();

        private readonly Queue<CustomPopup> customPopups = new Queue<CustomPopup>();
        private float customPopupTimer;
        private bool customPopupShown;

        protected override void Awake()
        {
            base.Awake();

            // The custom pop-up stays hidden until something is queued.
            if (customPopup != null)
            {
                customPopup.gameObject.SetActive(false);
            }

            Boot();
        }

        private void Start()
        {
            AlbezaController albeza = AlbezaController.Instance;
            shouldShowGDPR = albeza != null && albeza.IsGDPRApplicable && !albeza.IsGDPRConsentConfirmed;
        }

        /// <summary>
        /// Catalogues, first-run defaults, session count, then the menu over "Main".
        /// </summary>
        private void Boot()
        {
            if (!cataloguesInitialized)
            {
                cataloguesInitialized = true;
                Cosmetics.Init();
                Skins.Init();
                EventController.Init();
            }

            // Runtime listeners are static too and would outlive a launch made again in the same
            // process; each launch starts without them (they are added in the Start messages).
            MissionSet.OnMissionCompleted.RemoveAllListeners();

            // No session counted yet means this is the first run.
            bool firstRun = SecurePrefs.GetInt(Global.UserSessionID) == 0;
            SetDefaults(firstRun);
            SecurePrefs.AddInt(Global.UserSessionID, 1);
            Save();

            if (!SceneManager.GetSceneByName(Global.SceneMenu).isLoaded)
            {
                SceneManager.LoadScene(Global.SceneMenu, LoadSceneMode.Additive);
            }
        }

        /// <summary>
        /// The free items are owned, an outfit, face, circle and map are equipped, and on the
        /// first run the first-gacha tutorial of the Classic result is due.
        /// </summary>
        private static void SetDefaults(bool firstRun)
        {
            foreach (CosmeticsItem item in Cosmetics.GetAllCosmetics())
            {
                if (IsFree(item))
                {
                    SecurePrefs.SetBool(Global.UserOwnedCosmetic + item.id, true);
                }
            }

            foreach (FaceItems item in Cosmetics.GetAllFaces())
            {
                if (IsFree(item))
                {
                    SecurePrefs.SetBool(Global.UserOwnedFace + item.id, true);
                }
            }

            foreach (CircleItems item in Cosmetics.GetAllCircles())
            {
                if (IsFree(item))
                {
                    SecurePrefs.SetBool(Global.UserOwnedCircle + item.id, true);
                }
            }

            SetIfEmpty(Global.UserEquippedCosmetic, FirstCosmetic);
            SetIfEmpty(Global.UserEquippedFace, FirstFace);
            SetIfEmpty(Global.UserEquippedCircle, FirstCircle);

            MapItem firstMap = Map.GetAllMaps()[0];
            if (!firstMap.isUnlocked())
            {
                Map.UnlockMap(firstMap.id);
            }

            if (SecurePrefs.GetString(Global.UserMapSceneName) == string.Empty)
            {
                Map.EquipMap(firstMap.id);
            }

            if (firstRun)
            {
                SecurePrefs.SetBool(Global.UserFirstGacha, true);
            }
        }

        /// <summary>
        /// Free: a coin item with no price (the catalogue's first outfits, faces and circles).
        /// </summary>
        private static bool IsFree(CosmeticsBase item)
        {
            return item.unlockType == CosmeticsBase.UnlockedType.Coin && item.price == 0;
        }

        private static void SetIfEmpty(string key, string value)
        {
            if (SecurePrefs.GetString(key) == string.Empty)
            {
                SecurePrefs.SetString(key, value);
            }
        }

        private static void Save()
        {
            if (AlbezaController.Instance != null)
            {
                AlbezaController.Instance.SaveProgress();
            }
            else
            {
                PlayerPrefs.Save();
            }
        }

        private void Update()
        {
            UpdateCustomPopup();
        }

        #region Screens
        /// <summary>
        /// Opens the "Shop" scene over the loaded ones (once).
        /// </summary>
        public void OpenShop()
        {
            OpenScene(Global.SceneShop);
        }

        /// <summary>
        /// Opens the GDPR consent scene over the loaded ones (once) and clears shouldShowGDPR.
        /// </summary>
        public void ShowGDPR()
        {
            shouldShowGDPR = false;
            OpenScene(SceneGDPR);
        }

        /// <summary>
        /// The rate prompt: "Rate" opens the store page, "Later" closes it. onClosed (may be null)
        /// runs after either.
        /// </summary>
        public void ShowRateUs(System.Action onClosed)
        {
            MNPopup popup = new MNPopup("Rate us", "Enjoying the game? Please rate it!");
            popup.AddAction("Rate", () =>
            {
                Application.OpenURL("market://details?id=" + Application.identifier);
                if (onClosed != null)
                {
                    onClosed();
                }
            });
            popup.AddAction("Later", () =>
            {
                if (onClosed != null)
                {
                    onClosed();
                }
            });
            popup.Show();
        }

        private void OpenScene(string sceneName)
        {
            if (SceneManager.GetSceneByName(sceneName).IsValid() || IsLoading(sceneName))
            {
                return;
            }

            if (!Application.CanStreamedLevelBeLoaded(sceneName))
            {
                Debug.LogWarning("AppController: no scene named " + sceneName);
                return;
            }

            sceneRequestFrames[sceneName] = Time.frameCount;
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        private bool IsLoading(string sceneName)
        {
            int frame;
            return sceneRequestFrames.TryGetValue(sceneName, out frame) && frame == Time.frameCount;
        }
        #endregion

        #region Custom pop-ups
        /// <summary>
        /// Shows icon and text in the custom pop-up for customPopupDuration seconds, after the
        /// ones already queued.
        /// </summary>
        public void QueueCustomPopup(Sprite icon, string text)
        {
            customPopups.Enqueue(new CustomPopup { icon = icon, text = text });
        }

        private void UpdateCustomPopup()
        {
            if (customPopupShown)
            {
                customPopupTimer -= Time.deltaTime;
                if (customPopupTimer > 0f)
                {
                    return;
                }

                customPopupShown = false;
                if (customPopup != null)
                {
                    customPopup.gameObject.SetActive(false);
                }
            }

            if (customPopups.Count == 0)
            {
                return;
            }

            CustomPopup next = customPopups.Dequeue();
            customPopupShown = true;
            customPopupTimer = customPopupDuration;
            Debug.Log("AppController: pop-up " + next.text);
            if (customPopupIcon != null)
            {
                customPopupIcon.sprite = next.icon;
            }

            if (customPopupText != null)
            {
                customPopupText.text = next.text;
            }

            if (customPopup != null)
            {
                customPopup.gameObject.SetActive(true);
            }
        }
        #endregion

        #region Progress
        /// <summary>
        /// A level reached (from UserData): logged for analytics.
        /// </summary>
        public void OnLevelUp(int level)
        {
            Tracker tracker = Singleton<Tracker>.Instance;
            if (tracker != null)
            {
                tracker.Log("player.levelUp", Tracker.PayloadBasic(), new Dictionary<string, object>
                {
                    { "level", level },
                    { "rank", GetRankName(level) },
                });
            }
        }

        /// <summary>
        /// One rewarded or interstitial ad watched: every watch-ads mission advances.
        /// </summary>
        public void IncrementWatchAdsMission()
        {
            foreach (Mission.Objective objective in WatchAdsObjectives)
            {
                MissionSet.Current.Increment(objective);
            }

            MissionSet.Save();
        }

        public string GetRankName(int level)
        {
            return RankNames[Mathf.Clamp(level, 0, RankNames.Length - 1)];
        }

        /// <summary>
        /// True once the bundle has been bought (a paid store purchase).
        /// </summary>
        public bool IsBundleBought(string bundleId)
        {
            return SecurePrefs.GetBool(BundleBoughtPrefix + bundleId);
        }

        /// <summary>
        /// There is no cloud save service: the progress is saved on the device only.
        /// </summary>
        public void SaveToCloud()
        {
            Debug.Log("AppController: no cloud save service; progress saved on the device");
            Save();
        }

        /// <summary>
        /// There is no cloud save service, so there is nothing to load.
        /// </summary>
        public void LoadFromCloud()
        {
            Debug.Log("AppController: no cloud save service; nothing to load");
        }
        #endregion

        #region Store and analytics
        /// <summary>
        /// The store product id of a shop item, e.g. coin.pack1 gives com.follower.game.coin.pack1.
        /// </summary>
        public static string IapId(string shopItemId)
        {
            return Application.identifier + "." + shopItemId;
        }

        public static Dictionary<string, object> PayloadCosmetic(string id, string source)
        {
            return new Dictionary<string, object>
            {
                { "cosmetic_id", id },
                { "source", source },
            };
        }

        /// <summary>
        /// The equipped outfit, face and circle.
        /// </summary>
        public static Dictionary<string, object> PayloadChangeCosmetic()
        {
            return new Dictionary<string, object>
            {
                { "equipped_cosmetic", SecurePrefs.GetString(Global.UserEquippedCosmetic) },
                { "equipped_face", SecurePrefs.GetString(Global.UserEquippedFace) },
                { "equipped_circle", SecurePrefs.GetString(Global.UserEquippedCircle) },
            };
        }

        public static Dictionary<string, object> PayloadEndGame(int coinGain, int rank, int killCount)
        {
            return new Dictionary<string, object>
            {
                { "game_mode", SecurePrefs.GetInt(Global.UserGameMode) },
                { "map", SecurePrefs.GetString(Global.UserMapSceneName) },
                { "coin_gain", coinGain },
                { "rank", rank },
                { "kill_count", killCount },
            };
        }

        public static Dictionary<string, object> PayloadBattle(bool isWin)
        {
            return new Dictionary<string, object>
            {
                { "is_win", isWin },
            };
        }

        /// <summary>
        /// playTime: whole seconds played in the match.
        /// </summary>
        public static Dictionary<string, object> PayloadPlaytimeGame(int playTime)
        {
            return new Dictionary<string, object>
            {
                { "playtime", playTime },
            };
        }
        #endregion
    }
}
