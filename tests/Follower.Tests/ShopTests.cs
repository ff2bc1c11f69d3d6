/*
 * Tests drive the cosmetics, skins, maps, coin shop, reward wheel and buff screens through text
 * commands ("tap", "wait", "show"). After each step they check the loaded scenes, coins, saved
 * prefs or the engine log. Started gets past the first privacy pop-up and grants coins, so each
 * test starts from a known balance. WinAClassicMatch forces a first-place Classic result by
 * handing the player free followers and killing the bots. Wheel payouts are checked against
 * SectionCoins, which rebuilds the prize from the wheel's final angle.
 */
using System;
using System.Linq;
using System.Reflection;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Follower.Tests
{
    /// <summary>The cosmetic, skin, map, coin shop, wheel and buff screens.</summary>
    public class ShopTests
    {
        /// <summary>A first launch with the privacy pop-up answered and the coins given.</summary>
        static Session Started(long coins, string remote = null)
        {
            var s = new Session(remote: remote);
            // Three seconds lets the first launch reach the privacy pop-up; AcceptAll must be
            // answered before any menu button responds.
            s.Run("wait 3");
            s.Run("tap AcceptAll");
            // Coins are granted directly rather than through play, and one more second lets the
            // menu settle.
            UserData.AddCoins(coins);
            s.Run("wait 1");
            return s;
        }

        static bool Loaded(string scene)
        {
            return SceneManager.GetSceneByName(scene).isLoaded;
        }

        [Fact]
        public void CosmeticsBuyEquipBrowseAndBack()
        {
            // 60 coins covers the 50-coin premium outfit and leaves 10, which is too few for the
            // next one.
            using var s = Started(60);
            s.Run("tap Cosmetics");
            s.Run("wait 2");
            Assert.True(Loaded("Cosmetics"));

            s.Run("tap Premium");
            s.Run("wait 1");
            Assert.Contains("Price: 50", s.Run("show"));
            s.Run("tap Buy");
            // 60 - 50 = 10; buying also equips the outfit, as the next two asserts show.
            Assert.Equal(10, UserData.Coins);
            Assert.True(SecurePrefs.GetBool("user_cosmetic_cosmetic_15"));
            Assert.Equal("cosmetic_15", SecurePrefs.GetString("user_equipped_cosmetic"));

            // Too few coins for the next one: Buy opens the shop instead.
            s.Run("tap Next");
            s.Run("tap Buy");
            s.Run("wait 1");
            // With 10 coins the Buy button loads the Shop scene and takes no coins.
            Assert.True(Loaded("Shop"));
            Assert.Equal(10, UserData.Coins);
            s.Run("tap Back");
            s.Run("wait 1");

            // An owned free outfit is equipped with Select.
            s.Run("tap Free");
            s.Run("tap Select");
            Assert.Equal("cosmetic_1", SecurePrefs.GetString("user_equipped_cosmetic"));

            // A mission outfit shows its mission and progress.
            for (int i = 0; i < 5; i++)
            {
                s.Run("tap Next");
            }
            s.Run("wait 1");
            string shown = s.Run("show");
            Assert.Contains("Mission: Play 3 times in Classic mode", shown);
            Assert.Contains("Progress: 0/3", shown);

            // The last free outfit is a watch-ad one: watching counts an ad.
            for (int i = 0; i < 6; i++)
            {
                s.Run("tap Previous");
            }
            s.Run("wait 1");
            s.Run("tap WatchAd");
            s.Run("wait 1");
            // One ad counts toward the watch-ad outfit's 25 views.
            Assert.Contains("Progress: 1/25", s.Run("show"));

            // The face tab browses faces.
            s.Run("tap Face");
            s.Run("tap Next");
            s.Run("tap Select");
            Assert.Equal("face_2", SecurePrefs.GetString("user_equipped_face"));

            // Back on the outfits, the bought premium one is equipped again.
            s.Run("tap Outfit");
            s.Run("tap Premium");
            s.Run("tap Select");
            Assert.Equal("cosmetic_15", SecurePrefs.GetString("user_equipped_cosmetic"));

            s.Run("tap Back");
            s.Run("wait 2");
            Assert.False(Loaded("Cosmetics"));
            var preview = MenuController.Instance.userInterface.playerMeshes[0].transform;
            // The menu preview's hair mesh is named after the equipped outfit, so it shows the
            // bought premium one.
            Assert.Equal("Hairs/Player/cosmetic_15", preview.Find("hair").GetComponent<MeshFilter>().sharedMesh.name);
            Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors));
            // The menu's preview shows the equipped face's cell (face_2 is the second), also after a restart.
            var faceCell = new Vector2(Global.TextureOffset, 0f);
            Assert.Equal(faceCell, MenuController.Instance.userInterface.playerFaces[0].faceRenderer.material.mainTextureOffset);
            // After a restart, the preview must take the face from the saved prefs and not from
            // the state held in memory.
            s.Restart();
            s.Run("wait 3");
            Assert.Equal(faceCell, MenuController.Instance.userInterface.playerFaces[0].faceRenderer.material.mainTextureOffset);
        }

        [Fact]
        public void SkinsBuyAndEquipAHairAndABody()
        {
            // Zero coins are enough here, because head_01 and body_01 are asserted as both
            // unlocked and equipped.
            using var s = Started(0);
            s.Run("tap Skins");
            s.Run("wait 1");
            s.Run("tap Hair");
            s.Run("tap Clothes");
            Assert.True(Skins.IsHeadEquipped("head_01") && Skins.IsHeadUnlocked("head_01"));
            Assert.True(Skins.IsBodyEquipped("body_01") && Skins.IsBodyUnlocked("body_01"));
            s.Run("tap Back");
            s.Run("wait 1");
            Assert.False(Loaded("Skins"));
            Assert.True(Loaded("Menu"));
        }

        [Fact]
        public void MapsBuyEquipAndShowAMission()
        {
            using var s = Started(600);
            s.Run("tap Maps");
            s.Run("wait 2");
            Assert.Contains("MapName: MAP 1", s.Run("show"));
            s.Run("tap Next");
            Assert.Contains("Price: 500", s.Run("show"));
            s.Run("tap Buy");
            // 600 - 500 = 100, and buying the map also makes its scene, Level2, the saved map
            // scene.
            Assert.Equal(100, UserData.Coins);
            Assert.Equal("Level2", SecurePrefs.GetString("user_map_scene_name"));
            s.Run("tap Next");
            // The third map is locked behind a mission; its goal is printed with a group
            // separator.
            Assert.Contains("Progress: 0/1,000", s.Run("show"));

            // The next match is played on the bought map.
            s.Run("tap Back");
            s.Run("wait 2");
            s.Run("tap Play");
            // Six seconds covers the loading screen, so the match must have loaded the bought
            // map's scene.
            s.Run("wait 6");
            Assert.True(Loaded("Level2"));
        }

        [Fact]
        public void ShopListsThePacksAndTheStoreAnswersUnpaid()
        {
            using var s = Started(0);
            s.Run("tap Shop");
            s.Run("wait 1");
            string shown = s.Run("show");
            Assert.Contains("Amount: 500", shown);
            Assert.Contains("Amount: 5,000", shown);
            s.Run("tap BuyPack1");
            s.Run("wait 1");
            // The store answers the purchase without payment: no coins arrive and the log records
            // the failure.
            Assert.Equal(0, UserData.Coins);
            Assert.Contains(EngineLoop.Log, line => line.Contains("purchase") && line.Contains("FAILED"));
        }

        /// <summary>Plays a Classic match from the menu and wins it first: the leader holds followers and every bot is eliminated.</summary>
        static void WinAClassicMatch(Session s)
        {
            // Ten seconds lets the loading finish and the match begin.
            s.Run("tap Play");
            s.Run("wait 10");
            var player = GameController.Instance.CurrentPlayer;
            // Up to 10 leaderless followers are taken, and both sides of the link are set: the
            // player's list and each follower's currentLeader.
            foreach (var follower in GameController.Instance.AllFollowers.Where(f => f.currentLeader == null).Take(10).ToList())
            {
                player.AddFollower(follower);
                follower.currentLeader = player;
            }
            // Only active bots are killed, which leaves the player last and first.
            foreach (var bot in GameController.Instance.AllPlayers.Where(p => p.IsBot && p.gameObject.activeSelf))
            {
                bot.KillPlayer();
            }
            s.Run("wait 3");
        }

        /// <summary>The coins of the wheel's section under the pointer, read from the wheel's angle.</summary>
        static int SectionCoins(float wheelAngle)
        {
            int[] coins = { 30, 5, 40, 20, 50, 5 };
            // The double modulo keeps the result in 0..360 even for negative angles, because C#'s
            // % keeps the sign. For an angle of 90: 270, floor(270/60) = 4, index 1, so 5 coins.
            // For 10: 350, index 0, so 30 coins.
            float turned = ((360f - wheelAngle) % 360f + 360f) % 360f;
            return coins[5 - Mathf.FloorToInt(turned / 60f)];
        }

        [Fact]
        public void WheelPaysTheSectionItStopsOnThenSpinAgainAndSkip()
        {
            // The remote JSON overrides result_reward_type for this player only, which sets up the
            // result screen's free spin.
            using var s = Started(0, "{ \"result_reward_type\": { \"reward_type\": \"0\" } }");
            WinAClassicMatch(s);
            // The first result's free spin (the tutorial's, no ad) opens the wheel over the menu.
            s.Run("wait 3");
            s.Run("tap TutorialFreeSpin");
            s.Run("wait 4");
            Assert.True(Loaded("Menu") && Loaded("Gacha"));
            // The balance is read after the match payout, so only the spin's prize is compared.
            long won = UserData.Coins;
            s.Run("tap Spin");
            s.Run("wait 8");
            var wheel = GachaController.Instance.wheel;
            // The coins must rise by exactly the section under the pointer at the wheel's final
            // angle.
            Assert.Equal(won + SectionCoins(wheel.eulerAngles.z), UserData.Coins);
            s.Run("wait 4");
            Assert.Contains("SpinAgain", s.Run("show"));

            var first = GachaController.Instance;
            s.Run("tap SpinAgain");
            s.Run("wait 1");
            Assert.True(Loaded("Gacha"));
            // SpinAgain reloads the Gacha scene, so a new controller instance replaces the first
            // one.
            Assert.NotSame(first, GachaController.Instance);

            long before = UserData.Coins;
            s.Run("tap Spin");
            s.Run("wait 12");
            Assert.Equal(before + SectionCoins(GachaController.Instance.wheel.eulerAngles.z), UserData.Coins);
            s.Run("tap Skip");
            s.Run("wait 1");
            Assert.False(Loaded("Gacha"));
            Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors));
        }

        [Fact]
        public void BuffTakenOnASecondLaunchPaysAQuarterMoreForAMatch()
        {
            using var s = Started(0);
            Assert.False(Loaded("Buff"));
            // The pop-up is offered once per process: a new launch is a new process.
            typeof(MenuController).GetField("isFirstBuff", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            s.Restart();
            s.Run("wait 3");
            Assert.True(Loaded("Buff"));
            s.Run("tap TakeBuff");
            s.Run("wait 2");
            Assert.False(Loaded("Buff"));
            // Taking the buff stores the current UTC ticks, which the assert requires to be less
            // than a minute old.
            Assert.InRange(DateTime.UtcNow.Ticks - SecurePrefs.GetLong("user_buff_start"), 0, TimeSpan.TicksPerMinute);

            // A Classic match won first pays 20 coins, and a quarter more within the buff.
            WinAClassicMatch(s);
            // 20 coins × 1.25 = 25 while the buff runs.
            Assert.Equal(25, SecurePrefs.GetLong("tk_coin"));
        }

        [Fact]
        public void ABuffOlderThanTenMinutesIsOfferedAgainAndPaysNothingExtra()
        {
            // The start time is taken before Started so that it is eleven minutes old by the time
            // of the restart.
            long elevenMinutesAgo = DateTime.UtcNow.Ticks - 11 * TimeSpan.TicksPerMinute;
            using var s = Started(0);
            SecurePrefs.SetLong("user_buff_start", elevenMinutesAgo);
            typeof(MenuController).GetField("isFirstBuff", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            s.Restart();
            s.Run("wait 3");
            Assert.True(Loaded("Buff"));
            // At launch the stale start is cleared to 0 and the pop-up is offered again.
            Assert.Equal(0, SecurePrefs.GetLong("user_buff_start"));
            s.Run("tap Close");
            s.Run("wait 2");

            // The stale start is written again so the match end sees an expired buff: it pays the
            // plain 20 and clears the value.
            SecurePrefs.SetLong("user_buff_start", elevenMinutesAgo);
            WinAClassicMatch(s);
            Assert.Equal(20, SecurePrefs.GetLong("tk_coin"));
            Assert.Equal(0, SecurePrefs.GetLong("user_buff_start"));
        }
    }
}
