/*
 * Runs a settings screen. A serializable UI description holds the panels, the buttons and their
 * recorded layout, and the scene singleton links it to the app's sound, ads, privacy and save
 * features. On Start the current mute flags become on/off button states, and the panel is
 * initialized and animated in. Initialize parks every piece off-screen or at zero scale and
 * records where each belongs. Show and Hide build DOTween sequences between those two states and
 * return their total length in seconds. Hiding runs as a coroutine that waits that long before
 * calling back, and Back uses that callback to return to the menu.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using TMPro;
using Five;
using Albeza;

namespace Follower {
    public class SettingsController : SceneSingleton<SettingsController> {
        [Serializable]
        public class UserInterface : BaseUserInterfacePanel {
            public RectTransform backButton;
            [Header("Panel")]
            public Ads panelAds;
            public Sound panelSound;
            public Social panelSocial;
            public Data panelData;

            [Serializable]
            public class Attribute {
                public RectTransform self;
                public RectTransform text;
            }
            [Serializable]
            public class Button {
                public RectTransform self;
            }

            [Serializable]
            public class Ads : Attribute {
                public Button buttonRemoveAds;

                [Serializable]
                public class Button : UserInterface.Button {
                    [SerializeField] TextMeshProUGUI value;

                    public void Initialize (string price) {
                        // The price string is appended unchanged after a fixed label.
                        value.text = "REMOVE ADS : " + price;
                    }
                }

                public void Initialize (string price) {
                    buttonRemoveAds.Initialize(price);
                }
            }
            
            [Serializable]
            public class Sound : Attribute {
                public Button buttonSFX;
                public Button buttonBGM;

                [Serializable]
                public class Button : UserInterface.Button {
                    /// <summary>
                    /// Only Initialize and Toggle change this flag, so the label and colour match
                    /// it only after one of them has run.
                    /// </summary>
                    bool enabled = false;
                    public Color colorEnabled;
                    public Color colorDisabled;
                    public RectTransform text;

                    [SerializeField] TextMeshProUGUI value;

                    public void Initialize (bool enabled = false) {
                        this.enabled = enabled;
                        UpdateValueText();
                    }
                    /// <summary>
                    /// Returns the new state so callers can act on the result of the flip.
                    /// </summary>
                    public bool Toggle () {
                        enabled = !enabled;
                        UpdateValueText();
                        return enabled;
                    }
                    /// <summary>
                    /// The label and colour are both chosen from the flag: a disabled button gets
                    /// colorDisabled and one label, an enabled button gets colorEnabled and the
                    /// other.
                    /// </summary>
                    public void UpdateValueText () {
                        value.richText = true;
                        value.text = !enabled ? "关" : "开";
                        value.font = null;
                        value.color = !enabled ? colorDisabled : colorEnabled;
                    }
                }

                /// <summary>
                /// Sets both buttons' states, writes the BGM button's caption into the first
                /// TMP_Text under its text transform, then may make a call into Java.
                /// </summary>
                public void Initialize (bool sfxEnabled = false, bool bgmEnabled = false) {
                    Debug.Log ("!$! ================ " + buttonBGM.text);
                    buttonSFX.Initialize(sfxEnabled);
                    buttonBGM.Initialize(bgmEnabled);
                    buttonBGM.text.GetComponentInChildren<TMP_Text>().text = "音乐";
                    Debug.Log ("!$! ==========================" + text);
                    
                    // Range with int bounds excludes 10, so it yields 0 to 9; values 0 to 4 pass,
                    // five chances in ten per call.
                    var random = UnityEngine.Random.Range (0, 10);
                    if (random < 5) {
                        AndroidJavaClass bridge = new AndroidJavaClass("org.roid.sharp.ILBridge");
                        bridge.CallStatic("mediaLoadInter");
                        // Disposing releases the Java class reference held by this
                        // AndroidJavaClass.
                        bridge.Dispose();
                    }
                }
            }

            [Serializable]
            public class Social : Attribute {
                public Button buttonLikeFacebook;
                public Button buttonRatePlaystore;
                public Button buttonFeedback;
                public Button buttonFollowInstagram;
            }

            [Serializable]
            public class Data : Attribute {
                public RectTransform top;

                public Button buttonSave;
                public Button buttonLoad;
                public Button buttonRestorePurchase;
                public Button buttonPrivacy;
            }

            protected Vector3 originalPositionBackButton;
            protected Vector3 originalPositionPanelAds;
            protected Vector3 originalPositionPanelSound; 
            protected Vector3 originalPositionSocial;
            protected Vector3 originalPositionData;

            protected Vector3 originalScalePanelAds;
            protected Vector3 originalScalePanelSound; 
            protected Vector3 originalScalePanelSocial;
            protected Vector3 originalScalePanelData;

            /// <summary>
            /// The guard comes after base.Initialize and the flag is set only at the end, so the
            /// setup below runs once per instance.
            /// </summary>
            protected override void Initialize () {
                base.Initialize();
                if (initialized) {
                    return;
                }

                originalColorBackground = background.SetToTransparent();

                // Positions are recorded before the back button is moved, so Show's DOMove returns
                // it to its laid-out spot.
                originalPositionBackButton = backButton.position;
                originalPositionPanelAds = panelAds.self.position; 
                originalPositionPanelSound = panelSound.self.position; 
                originalPositionSocial = panelSocial.self.position; 
                originalPositionData = panelData.self.position;

                // Pushes the back button two screen widths to the left in local units, e.g. 2160
                // units on a 1080-pixel-wide screen.
                backButton.localPosition += Vector3.left * Screen.width * 2;

                // Panels start collapsed, and the value each call returns is kept as the scale
                // Show animates back to.
                originalScalePanelAds = panelAds.self.SetToZeroScale();
                originalScalePanelSound = panelSound.self.SetToZeroScale();
                originalScalePanelSocial = panelSocial.self.SetToZeroScale();
                originalScalePanelData = panelData.self.SetToZeroScale();

                // The ads panel stays active only while remove-ads has not been bought.
                panelAds.self.gameObject.SetActive(Singleton<AlbezaController>.Instance.HasRemoveAds == false);
                // The top row and the save, load and restore buttons of the data panel start
                // hidden; the privacy button is shown only when GDPR applies.
                panelData.top.gameObject.SetActive(false);
                panelData.buttonSave.self.gameObject.SetActive(false);
                panelData.buttonLoad.self.gameObject.SetActive(false);
                panelData.buttonRestorePurchase.self.gameObject.SetActive(false);

                if (Singleton<AlbezaController>.Instance.IsGDPRApplicable) {
                    panelData.buttonPrivacy.self.gameObject.SetActive(true);   
                } else {
                    panelData.buttonPrivacy.self.gameObject.SetActive(false);
                }

                initialized = true;
            }

            /// <summary>
            /// Only the sound flags are forwarded; the ads panel is not given the price here.
            /// </summary>
            public void Initialize (string price, bool sfxEnabled = false, bool bgmEnabled = false) {
                panelSound.Initialize(sfxEnabled, bgmEnabled);
            }
            /// <summary>
            /// Steps are staggered from base.Show's time. For example, with a base of 0 and a
            /// duration of 0.4, the background fades at 0, the back button moves at 0.4, the sound
            /// panel scales at 0.5, and the data panel scales at 0.7 if shown. The return is 0.9,
            /// or 0.7 without the data panel.
            /// </summary>
            public override float Show () {
                var t = base.Show();
                var sequence = DOTween.Sequence();

                // The background fades to a fixed alpha, not to the colour saved in Initialize.
                sequence.Insert(t, background.gameObject.Show(background.DOFade(0.78431374f, animationDuration)));
                t += animationDuration;
                sequence.Insert(t, backButton.gameObject.Show(backButton.DOMove(originalPositionBackButton, animationDuration)));
                t += animationDuration / 4;
                sequence.Insert(t, panelSound.self.gameObject.Show(panelSound.self.DOScale(originalScalePanelSound, animationDuration)));
                t += animationDuration / 2;
                
                var isEditor = false;
                var isGDPRApplicable = Singleton<AlbezaController>.Instance.IsGDPRApplicable;
                
                // isEditor is a local fixed to false, so the data panel is shown and animated only
                // when GDPR applies, and deactivated otherwise.
                if (isEditor || isGDPRApplicable) {
                    panelData.self.gameObject.SetActive(true);
                    sequence.Insert(t, panelData.self.gameObject.Show(panelData.self.DOScale(originalScalePanelData, animationDuration)));
                    t += animationDuration / 2;
                } else {
                    panelData.self.gameObject.SetActive(false);
                }

                return t;
            }
            /// <summary>
            /// The sound and data panels and the back button leave together in half the duration,
            /// then the background fades over a full duration. The returned t is the total wait the caller
            /// should use.
            /// </summary>
            public override float Hide () {
                var t = base.Hide();
                var sequence = DOTween.Sequence();

                sequence.Insert(t, panelSound.self.gameObject.Hide(panelSound.self.DOScale(0, animationDuration / 2)));
                sequence.Insert(t, panelData.self.gameObject.Hide(panelData.self.DOScale(0, animationDuration / 2)));
                sequence.Insert(t, backButton.gameObject.Hide(backButton.DOMove(originalPositionBackButton + Vector3.left * Screen.width * 2, animationDuration / 2)));
                // For example, with a base of 0 and a duration of 0.4, the panels and button leave
                // from 0 to 0.2, the background fades from 0.2 to 0.6, and 0.6 is returned.
                t += animationDuration / 2;
                sequence.Insert(t, background.gameObject.Hide(background.DOFade(0, animationDuration)));
                t += animationDuration;

                return t;
            }
            public void HideRemoveAds () {
                panelAds.self.gameObject.SetActive(false);
            }
            /// <summary>
            /// Returns the button's new state after the flip.
            /// </summary>
            public bool ToggleSFX () {
                return panelSound.buttonSFX.Toggle();
            }
            public bool ToggleBGM () {
                return panelSound.buttonBGM.Toggle();
            }
        }

        public UserInterface userInterface;

        void Start () {
            // The controller stores mute flags, so negating them gives the enabled states the
            // buttons expect.
            var sfx = !Singleton<AlbezaController>.Instance.IsSFXMuted;
            var bgm = !Singleton<AlbezaController>.Instance.IsMuted;

            InitializeUserInterface(Singleton<AlbezaController>.Instance.RemoveAdsPrice, sfx, bgm);
            ShowUserInterface();
        }


        public void InitializeUserInterface (string price, bool sfxEnabled = false, bool bgmEnabled = false) {
            userInterface.Initialize(price, sfxEnabled, bgmEnabled);
        }
        public void ShowUserInterface () {
            userInterface.Show();
        }
        public void HideUserInterface (Action<bool> callback) {
            StartCoroutine(HideUserInterfaceCoroutine(callback));
        }
        IEnumerator HideUserInterfaceCoroutine (Action<bool> callback) {
            // Waits exactly the total length that Hide reports, so the callback fires only after
            // every tween has finished.
            yield return new WaitForSeconds(userInterface.Hide());
            callback(true);
        }

        /// <summary>
        /// The controller's mute flag and the button's own flag each flip independently. They stay
        /// in step only because Start initialized the button from the controller.
        /// </summary>
        public void ToggleSFX () {
            Singleton<AlbezaController>.Instance.ToggleMuteSFX();
            userInterface.ToggleSFX();
        }
        public void ToggleBGM () {
            Singleton<AlbezaController>.Instance.ToggleMuteMusic();
            userInterface.ToggleBGM();
        }
        public void Back () {
            // The done flag is ignored; the menu is shown before the additive scene manager goes
            // back.
            HideUserInterface((bool done) => { 
                MenuController.Instance.ShowUserInterface();
                AdditiveSceneManager.Instance.Back();
            });
        }

        public void HideRemoveAds () {
            userInterface.HideRemoveAds();
        }
        
#region Data
        public void SaveProgress () {
            AppController.Instance.SaveToCloud();
        }
        public void LoadProgress () {
            // Nothing is loaded unless the user picks Load; Cancel closes the popup with a no-op
            // action.
            var popup = new MNPopup("Load", "您确定要加载上次保存的进度吗?");

            popup.AddAction("Load", () => AppController.Instance.LoadFromCloud());
            popup.AddAction("Cancel", () => { });

            popup.Show();
        }
#endregion
        public void ShowGDPR () {
            AppController.Instance.ShowGDPR();   
        }
    }
}
