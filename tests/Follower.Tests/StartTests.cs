/*
 * Tests cover the path from the first start to the menu and beyond: the consent screen, the
 * player's menu values, the launch counter, sound settings that persist, game mode choice, loading
 * into a match, the rate prompt, and menu animations and promos. Menu gets past consent, and each
 * test then drives the game by commands and reads the loaded scene list, prefs, controllers or the
 * engine log.
 */
using System.Linq;
using Five;
using Follower;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Follower.Tests
{
    /// <summary>Start to menu, settings, GDPR, game mode selection and Play.</summary>
    public class StartTests
    {
        /// <summary>
        /// The names of the loaded scenes in index order, which the exact-order asserts below
        /// depend on.
        /// </summary>
        static string[] Scenes() => Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();

        /// <summary>A first start past the consent screen, with the menu shown.</summary>
        static Session Menu(string remote = null)
        {
            var session = new Session(remote: remote);
            // Two seconds reaches consent; AcceptAll with two more seconds brings the menu up.
            session.Run("wait 2");
            session.Run("tap AcceptAll");
            session.Run("wait 2");
            return session;
        }

        [Fact]
        public void MenuShowsThePlayerAndCountsLaunches()
        {
            using var session = Menu();
            string screen = session.Run("show");
            // A new player shows the default tag, a value of 0, level 1, the Rookie rank and a
            // Classic best of 0.
            Assert.Contains("tagValue: 小明", screen);
            Assert.Contains("Value: 0", screen);
            Assert.Contains("levelValue: 1", screen);
            Assert.Contains("textRankName: Rookie", screen);
            Assert.Contains("HighScore: 经典模式-最佳: 0", screen);
            Assert.Equal("cosmetic_1", SecurePrefs.GetString("user_equipped_cosmetic"));
            Assert.Empty(EngineLoop.Errors);
            // session_id counts launches: 1 on the first start and 2 after the restart.
            Assert.Equal(1, SecurePrefs.GetInt("session_id"));
            session.Restart();
            Assert.Equal(2, SecurePrefs.GetInt("session_id"));
        }

        [Fact]
        public void SettingsSwitchSoundOffAcrossAStartAndOnAgain()
        {
            using var session = Menu();
            session.Run("tap Settings");
            session.Run("wait 1");
            Assert.Contains("value: 开", session.Run("show"));
            session.Run("tap SFX");
            session.Run("tap Music");
            // After both taps the on label is gone, SFX is muted and the music has stopped.
            Assert.DoesNotContain("value: 开", session.Run("show"));
            Assert.True(Albeza.AlbezaController.Instance.IsSFXMuted);
            Assert.False(MainController.Instance.isPlaying);
            session.Run("tap Back");
            session.Run("wait 2");
            // Back unloads Settings, which leaves Main and Menu in that order.
            Assert.Equal(new[] { "Main", "Menu" }, Scenes());
            session.Restart();
            // Both mutes were saved, so a new start begins silent.
            Assert.True(Albeza.AlbezaController.Instance.IsSFXMuted);
            Assert.True(Albeza.AlbezaController.Instance.IsMuted);

            // The daily giftbox's sounds and the music are silent, then play once switched on.
            session.Run("wait 2");
            session.Run("tap DailyChallenge");
            session.Run("wait 1.5");
            session.Run("tap Skip");
            session.Run("wait 3");
            // With sound off, the giftbox logs a muted sound and no "play" line at all.
            Assert.Contains("AudioManager: muted sfxGiftbox", EngineLoop.Log);
            Assert.DoesNotContain(EngineLoop.Log, line => line.StartsWith("AudioManager: play"));
            session.Run("tap Okay");
            session.Run("wait 1");
            session.Run("tap Back");
            session.Run("wait 1.5");
            session.Run("tap Settings");
            session.Run("wait 1");
            session.Run("tap SFX");
            session.Run("tap Music");
            // Switching both back on restarts the music at once.
            Assert.True(MainController.Instance.isPlaying);
            session.Run("tap Back");
            session.Run("wait 2");
            session.Run("tap DailyChallenge");
            session.Run("wait 1.5");
            session.Run("tap Refresh");
            session.Run("wait 1");
            session.Run("tap Skip");
            session.Run("wait 3");
            // With sound on, the giftbox sound and the background music are logged as played.
            Assert.Contains("AudioManager: play sfxGiftbox", EngineLoop.Log);
            Assert.Contains("AudioManager: play music backgroundMusic", EngineLoop.Log);
        }


        [Fact]
        public void GdprCustomConsentThenAcceptAllFromThePrivacyButton()
        {
            // A bare Session is used instead of Menu so that the consent screen is still up.
            using var session = new Session();
            session.Run("wait 2");
            Assert.Contains("GDPR", Scenes());
            session.Run("tap Policy");
            // Policy opens an https link, which the engine logs rather than opening.
            Assert.Contains(EngineLoop.Log, line => line.StartsWith("OpenURL: https://"));
            session.Run("tap ManageSettings");
            session.Run("tap Next");
            session.Run("tap Analytics");
            // The custom path toggles Analytics and accepts; Understand then closes the screen.
            session.Run("tap Accept");
            Assert.Contains("Understand", session.Run("show"));
            session.Run("tap Understand");
            session.Run("wait 2");
            // Custom consent without the ads toggle leaves ads consent off.
            Assert.False(Albeza.AlbezaController.Instance.AdsConsent);
            Assert.DoesNotContain("GDPR", Scenes());
            session.Run("tap Privacy");
            session.Run("wait 1");
            session.Run("tap AcceptAll");
            session.Run("wait 1");
            // The menu's Privacy button reopens consent, and AcceptAll grants both ads and
            // analytics.
            Assert.True(Albeza.AlbezaController.Instance.AdsConsent && Albeza.AlbezaController.Instance.AnalyticsConsent);
            Assert.DoesNotContain("GDPR", Scenes());
        }

        [Fact]
        public void GameModeSelectorShowsAndSavesTheMode()
        {
            using var session = Menu();
            session.Run("tap Modes");
            session.Run("wait 1");
            var modes = Object.FindObjectOfType<GameModeUIController>().gameModes;
            // The saved mode 0 is highlighted in yellow by default; choosing Solo saves 1 and
            // moves the highlight.
            Assert.Equal(Color.yellow, modes[0].background.color);
            session.Run("tap Solo");
            session.Run("wait 0.5");
            Assert.Equal(1, SecurePrefs.GetInt("user_game_mode"));
            Assert.Equal(Color.yellow, modes[1].background.color);
            session.Run("tap Back");
            session.Run("wait 2");
            // The menu's best-score label switches to the Solo text.
            Assert.Contains("HighScore: 单人模式-最佳:0", session.Run("show"));
        }

        [Fact]
        public void PlayFillsTheLoadingBarThenLoadsTheGame()
        {
            using var session = Menu();
            session.Run("tap Play");
            session.Run("wait 2");
            Assert.Equal(new[] { "Main", "Menu", "Loading" }, Scenes());
            var bar = Object.FindObjectOfType<LoadingController>().progressBar;
            // Two seconds in, the bar is partly filled, with Menu still loaded under Loading.
            Assert.InRange(bar.value, 0.1f, 0.9f);
            session.Run("wait 5");
            Assert.Contains("Game", Scenes());
            Assert.DoesNotContain("Loading", Scenes());
            // Once loaded, Game replaces both Loading and Menu.
            Assert.DoesNotContain("Menu", Scenes());
        }

        [Fact]
        public void TenthCountedWinShowsTheRatePrompt()
        {
            using var session = Menu();
            // Nine prior wins make the forced game end the tenth, which shows the prompt and
            // resets the counter to 0.
            SecurePrefs.SetInt("rate_total_win", 9);
            session.Run("tap Play");
            session.Run("wait 8");
            GameController.Instance.GetFlow.OnGameEndedEvent.Invoke(1);
            Assert.Contains("popup: Rate us", session.Run("show"));
            Assert.Equal(0, SecurePrefs.GetInt("rate_total_win"));
        }

        [Fact]
        public void MenuPartsRunWhereTheirScenesHoldThem()
        {
            using var session = Menu();
            Assert.False(FadeController.Instance.gameObject.activeSelf);
            // The menu's debug readout shows a 33.3 ms frame at 30 fps.
            Assert.Contains("gui: 33.3 ms (30 fps)", session.Run("show"));
            Assert.NotEqual(5f, Albeza.CameraEx.Instance.Camera.orthographicSize);
            var badge = GameObject.Find("DailyChallenge").transform.GetChild(0);
            bool shook = false;
            // The loop steps one frame at a time, up to 120 frames, until the daily challenge
            // badge's first child is scaled away from one.
            for (int i = 0; i < 120 && !shook; i++)
            {
                session.Game.Wait(EngineLoop.FrameTime);
                shook = badge.localScale != Vector3.one;
            }
            Assert.True(shook);
            Assert.Contains(EngineLoop.Log, line => line.StartsWith("CrossPromo.Thumbnail: show"));
        }
    
        [Fact]
        public void WinterBundleCountsAsEndedSoNoBadgeOrPromo()
        {
            using var session = Menu();
            Assert.Null(GameObject.Find("Bundle"));
            SecurePrefs.SetInt("rate_total_win", 3);
            // A LastPromoShown of -200 that is still unchanged after a restart shows that no promo
            // was shown.
            SecurePrefs.SetFloat("LastPromoShown", -200f);
            session.Restart();
            session.Run("wait 2");
            Assert.Equal(-200f, SecurePrefs.GetFloat("LastPromoShown"));
        }
    }
}
