/*
 * Builds the start-up scenes in code: the managers that live for the whole run, the main menu, and
 * the loading, settings, consent and mode screens. Each builder creates its controller first and
 * then the UI objects the controller references, binding controller methods as click handlers.
 * Nested UserInterface objects are constructed with new and assigned before their fields are
 * filled. Small helpers build the repeated widgets and return the component so the caller can
 * store it.
 */
using Albeza;
using Five;
using Follower;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Pairs each start-up scene name with the method that builds it.
        /// </summary>
        static partial void RegisterStart()
        {
            EngineLoop.RegisterScene("Main", BuildMain);
            EngineLoop.RegisterScene("Menu", BuildMenu);
            EngineLoop.RegisterScene("Loading", BuildLoading);
            EngineLoop.RegisterScene("Settings", BuildSettings);
            EngineLoop.RegisterScene("GDPR", BuildGDPR);
            EngineLoop.RegisterScene("GameModeSelector", BuildGameModeSelector);
        }

        /// <summary>
        /// "Main": the first scene, never unloaded; the managers that live for the whole run. The
        /// app controller comes last, so the services it boots with are awake before it.
        /// </summary>
        static void BuildMain()
        {
            Build.Object<EventSystem>("EventSystem");
            Build.Object<AlbezaController>("AlbezaController");
            Build.Object<Tracker>("Tracker");
            Build.Object<IAPManager>("IAPManager");
            Build.Object<AudioManager>("AudioManager");
            Build.Object<AdditiveSceneManager>("AdditiveSceneManager");
            Build.Fill(Build.Object<MainController>("MainController"));
            Build.Object<CurrencyEffectController>("CurrencyEffectController");
            Build.Fill(Build.Object<HolidayEventController>("HolidayEventController"));
            // The UI camera is orthographic, so on-screen size does not change with distance from
            // it; CameraEx is added on the same object.
            var camera = Build.Object<Camera>("UICamera");
            camera.orthographic = true;
            camera.gameObject.AddComponent<CameraEx>();
            Build.Object<FPSDisplay>("FPSDisplay");
            var fade = Build.Ui<FadeController>("Fade");
            Build.Fill(fade);
            var app = Build.Ui<AppController>("AppController");
            // The popup is a child of the AppController object, and its icon and text are children
            // of the popup, so deactivating the popup hides both.
            app.customPopup = (RectTransform)Build.Ui("customPopup", app.transform).transform;
            app.customPopupIcon = Build.Ui<Image>("customPopupIcon", app.customPopup);
            app.customPopupText = Build.Text("customPopupText", app.customPopup);
            Build.Fill(app);
        }

        /// <summary>"Menu": the main menu, its preview player, badges and the buttons to every screen.</summary>
        static void BuildMenu()
        {
            var menu = Build.Object<MenuController>("MenuController");
            var canvas = Build.Ui("Canvas").transform;
            // The menu's map objects are a fixed list of three, separate from the map scenes that
            // RegisterMatch builds from Map.GetAllMaps.
            menu.maps = new[] { Build.Object("Map Level1"), Build.Object("Map Level2"), Build.Object("Map Level3") };

            // UserInterface and TopBar are plain objects made with new, so they have to be created
            // and assigned before any of their fields can be set.
            var ui = menu.userInterface = new MenuController.UserInterface();
            ui.topBar = new MenuController.UserInterface.TopBar();
            ui.topBar.itself = Build.Rect(Build.Ui<Image>("TopBar", canvas));
            ui.topBar.settingButton = Build.Rect(Build.Button("Settings", ui.topBar.itself, menu.Settings));
            ui.topBar.playerCoin = Build.Rect(CoinPanel("Coins", ui.topBar.itself));
            ui.topBar.playerExperience = ExperiencePanel("Experience", ui.topBar.itself);

            ui.playButton = new MenuController.UserInterface.PlayButton();
            ui.playButton.itself = Build.Rect(Build.Button("Play", canvas, menu.LoadLoadingScene));
            Build.Text("Caption", ui.playButton.itself);
            // HighScore sits on the canvas beside the Play button, not inside it.
            ui.playButton.highScoreValue = Build.Text("HighScore", canvas);

            ui.leftBar = Build.Rect(Build.Ui<Image>("LeftBar", canvas));
            // The daily-challenge badge gets a LayoutElement. Its timer and notification icon are
            // children of a Content image, not of the badge itself, and notificationIcon stores
            // the GameObject rather than the Image.
            var dailyChallenge = Badge<BadgeEventLimitedUI>("DailyChallenge", ui.leftBar);
            dailyChallenge.gameObject.AddComponent<LayoutElement>();
            dailyChallenge.content = Build.Rect(Build.Ui<Image>("Content", dailyChallenge.transform));
            dailyChallenge.textTimer = Build.Text("Timer", dailyChallenge.content);
            dailyChallenge.notificationIcon = Build.Ui<Image>("Notification", dailyChallenge.content).gameObject;
            Badge<BadgeEventUI>("Event", ui.leftBar).id = "winter_2018";
            var bundle = Badge<BadgePromoLimitedUI>("Bundle", ui.leftBar);
            // This id is the same string as the Shop/bundle.winter2018 sprite path that
            // RegisterShop registers.
            bundle.id = "bundle.winter2018";
            bundle.promoSceneName = "BundlePromoWinter2018";
            bundle.textTimer = Build.Text("Timer", bundle.transform);

            ui.bottomBar = Build.Rect(Build.Ui<Image>("BottomBar", canvas));
            ui.panelButtons = Build.Rect(Build.Ui<GridLayoutGroup>("PanelButtons", ui.bottomBar));
            // The grid layout is read back from the panel object for the separate panelButtonsGrid
            // field.
            ui.panelButtonsGrid = ui.panelButtons.GetComponent<GridLayoutGroup>();
            Build.Button("Modes", ui.panelButtons, menu.GameModeSelector);
            Build.Button("Cosmetics", ui.panelButtons, menu.CosmeticSelector);
            Build.Button("Maps", ui.panelButtons, menu.MapsSelector);
            Build.Button("Shop", ui.panelButtons, menu.Shop);
            var skins = Build.Button("Skins", ui.panelButtons, null);
            // Skins has no menu method. A persistent string listener stores "Skins" as the
            // argument to AdditiveSceneManager.Instance.ShowScene. Instance is read while Menu is
            // built, so it must already be set then; the AdditiveSceneManager object is created in
            // Main.
            UnityEventTools.AddStringPersistentListener(skins.onClick, AdditiveSceneManager.Instance.ShowScene, "Skins");
            // NoAds is created with no click handler.
            ui.buttonNoAds = Build.Rect(Build.Button("NoAds", ui.bottomBar, null));

            ui.panelGDPR = Build.Rect(Build.Ui<Image>("PanelGDPR", canvas));
            Build.Button("Privacy", ui.panelGDPR, menu.ShowGDPR);
            ui.panelCrossPromo = Build.Rect(Build.Fill(Build.Ui<PanelCrossPromo>("PanelCrossPromo", canvas)));

            // Unlike ShopParts.PreviewPlayer, this preview leaves the idle timers unset, and it
            // gives the face updater a face renderer child named skin_1.
            var preview = Build.Object<FollowerIdleAnimationComponent>("Preview");
            var player = Build.Object<PlayerMeshUpdater>("PlayerPreview", preview.transform);
            ui.playerMeshes = new[] { player };
            var face = player.gameObject.AddComponent<PlayerFaceUpdater>();
            face.faceRenderer = Build.Object<MeshRenderer>("skin_1", player.transform);
            ui.playerFaces = new[] { face };
            ui.playerCircleRadius = Build.Fill(Build.Object<PlayerRadiusDrawer>("Circle", preview.transform));
            Build.Fill(menu);
        }

        /// <summary>A coin counter that opens the shop when tapped.</summary>
        static PanelCoin CoinPanel(string name, Transform parent)
        {
            // PanelCoin is added to the button's own object, and its Value text is created as a
            // child of that object.
            var coins = Build.Button(name, parent, null).gameObject.AddComponent<PanelCoin>();
            coins.valueText = Build.Text("Value", coins.transform);
            return coins;
        }

        /// <summary>A level, experience and rank panel, with a sprite for each rank.</summary>
        static PanelExperience ExperiencePanel(string name, Transform parent)
        {
            var panel = Build.Ui<PanelExperience>(name, parent);
            // Seven rank sprites are created, indices 0 to 6, each a new Sprite named rank_
            // followed by its index. The panel is filled only after the whole array is set.
            panel.rankSprites = new Sprite[7];
            for (int i = 0; i < panel.rankSprites.Length; i++)
            {
                panel.rankSprites[i] = new Sprite { name = "rank_" + i };
            }
            return Build.Fill(panel);
        }

        /// <summary>A menu badge: a button whose first child shakes.</summary>
        static T Badge<T>(string name, Transform parent) where T : BadgeUI
        {
            // The button is created with no listener. Icon is created before the T component is
            // added, so it is the button's first child.
            var button = Build.Button(name, parent, null);
            Build.Ui<Image>("Icon", button.transform);
            return button.gameObject.AddComponent<T>();
        }

        /// <summary>"Loading": a bar that fills while the match is prepared.</summary>
        static void BuildLoading()
        {
            var loading = Build.Object<LoadingController>("LoadingController");
            // progressBar is the only field wired on the loading controller.
            loading.progressBar = Build.Ui<Slider>("Progress");
        }

        /// <summary>"Settings": sound switches, the privacy button and Back.</summary>
        static void BuildSettings()
        {
            var settings = Build.Object<SettingsController>("SettingsController");
            var ui = settings.userInterface = new SettingsController.UserInterface();
            ui.background = Build.Ui<Image>("Background");
            ui.backButton = Build.Rect(Build.Button("Back", null, settings.Back));
            ui.panelSound = new SettingsController.UserInterface.Sound();
            ui.panelSound.self = Build.Rect(Build.Ui<Image>("PanelSound"));
            ui.panelSound.buttonSFX = SoundButton("SFX", ui.panelSound.self, settings.ToggleSFX);
            ui.panelSound.buttonBGM = SoundButton("Music", ui.panelSound.self, settings.ToggleBGM);
            ui.panelData = new SettingsController.UserInterface.Data();
            ui.panelData.self = Build.Rect(Build.Ui<Image>("PanelData"));
            ui.panelData.buttonPrivacy = new SettingsController.UserInterface.Button();
            ui.panelData.buttonPrivacy.self = Build.Rect(Build.Button("Privacy", ui.panelData.self, settings.ShowGDPR));
            Build.Fill(settings);
        }

        /// <summary>
        /// Builds the plain data object a sound switch needs: the button's rect, the label's rect,
        /// and green and grey as its enabled and disabled colours.
        /// </summary>
        static SettingsController.UserInterface.Sound.Button SoundButton(string name, Transform parent, UnityEngine.Events.UnityAction toggle)
        {
            var button = new SettingsController.UserInterface.Sound.Button();
            button.self = Build.Rect(Build.Button(name, parent, toggle));
            // The label's RectTransform is stored, not its text component.
            button.text = Build.Rect(Build.Text("Label", button.self));
            button.colorEnabled = Color.green;
            button.colorDisabled = Color.gray;
            return button;
        }

        /// <summary>"GDPR": the consent screens, their two switches and the policy text with its link.</summary>
        static void BuildGDPR()
        {
            var gdpr = Build.Object<GDPRController>("GDPRController");
            gdpr.panelIntro = Build.Rect(Build.Ui<Image>("PanelIntro"));
            Build.Button("AcceptAll", gdpr.panelIntro, gdpr.AcceptAll);
            Build.Button("ManageSettings", gdpr.panelIntro, gdpr.ShowSettingsIntro);
            // The policy text carries link markup, and a TextMeshProLink is added on the same
            // object.
            var policy = Build.Text("Policy", gdpr.panelIntro, "Read our <link=\"https://example.com/privacy-policy\">privacy policy</link>.");
            policy.gameObject.AddComponent<TextMeshProLink>();

            gdpr.panelSettingsIntro = Build.Rect(Build.Ui<Image>("PanelSettingsIntro"));
            Build.Button("Next", gdpr.panelSettingsIntro, gdpr.ShowSettings);

            gdpr.panelSettings = Build.Rect(Build.Ui<Image>("PanelSettings"));
            gdpr.toggleAnalytics = Toggle("Analytics", gdpr.panelSettings);
            gdpr.toggleAds = Toggle("Advertising", gdpr.panelSettings);
            Build.Button("Accept", gdpr.panelSettings, gdpr.AcceptNewSettings);

            gdpr.panelSad = Build.Rect(Build.Ui<Image>("PanelSad"));
            Build.Button("Understand", gdpr.panelSad, gdpr.Understand);
            Build.Button("Back", gdpr.panelSad, gdpr.ShowSettings);

            // Only the intro panel starts active. ManageSettings opens the settings intro, Next
            // opens settings, and Back on the sad panel returns to settings.
            gdpr.panelSettingsIntro.gameObject.SetActive(false);
            gdpr.panelSettings.gameObject.SetActive(false);
            gdpr.panelSad.gameObject.SetActive(false);
        }

        /// <summary>A consent switch: a button that flips it, with its on and off knobs.</summary>
        static ToggleSetting Toggle(string name, Transform parent)
        {
            var button = Build.Button(name, parent, null);
            var toggle = button.gameObject.AddComponent<ToggleSetting>();
            // Build.Button returns the button without a handler, so a persistent listener is added
            // here to route clicks to the ToggleSetting created on the same object.
            UnityEventTools.AddPersistentListener(button.onClick, toggle.OnClick);
            toggle.knobOn = Build.Ui<Image>("On", button.transform);
            toggle.knobOff = Build.Ui<Image>("Off", button.transform);
            return toggle;
        }

        /// <summary>"GameModeSelector": Classic, Solo and Stay, in the order of the saved index, and Back.</summary>
        static void BuildGameModeSelector()
        {
            var selector = Build.Object<GameModeSelectorController>("GameModeSelectorController");
            var ui = selector.userInterface = new GameModeSelectorController.UserInterface();
            ui.background = Build.Ui<Image>("Background");
            ui.backButton = Build.Rect(Build.Button("Back", null, selector.Back));
            ui.middle = Build.Rect(Build.Ui<Image>("Middle"));
            var modes = ui.gameModeUIController = Build.Object<GameModeUIController>("GameModeUIController");
            // Array position is the gameModes index: Classic 0, Solo 1, Stay 2. Reordering these
            // names changes which mode each index refers to.
            string[] names = { "Classic", "Solo", "Stay" };
            modes.gameModes = new GameModeUI[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var button = Build.Button(names[i], ui.middle, null);
                var mode = modes.gameModes[i] = button.gameObject.AddComponent<GameModeUI>();
                // Each button passes its own GameModeUI to ToggleGameMode through a persistent
                // object listener, so one handler serves all three modes.
                UnityEventTools.AddObjectPersistentListener<GameModeUI>(button.onClick, modes.ToggleGameMode, mode);
                // itself and backgroundRectTransform both receive the same button's rect, and
                // background is the button's image.
                mode.itself = Build.Rect(button);
                mode.background = button.image;
                mode.backgroundRectTransform = Build.Rect(button);
                // The mode label is given its name, and Description is created without a text
                // argument.
                mode.textMode = Build.Text("Mode", button.transform, names[i]);
                mode.textDescription = Build.Text("Description", button.transform);
            }
        }
    }
}
