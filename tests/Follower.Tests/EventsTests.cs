/*
 * Each test builds a Session from a seed and drives it with text commands: wait, tap, drag and
 * show, which returns the screen as text. The tests check the show text together with
 * HolidayEventController, MissionSet, UserData, Cosmetics and SecurePrefs. Several tests write a
 * mission value or a SecurePrefs entry before tapping, so the screen opened next has to reflect
 * it. Restart begins a new start on the same saved data, and tests use it to check what outlasts a
 * session.
 */
using System;
using System.Linq;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Follower.Tests
{
    /// <summary>Missions, the daily challenge and the event reward screen, driven from the menu.</summary>
    public class EventsTests
    {
        /// <summary>
        /// Waits out the start, taps AcceptAll and waits again, so later taps land on the menu's
        /// buttons. The seed is passed to Session; the giftbox test uses it to try one seed after
        /// another.
        /// </summary>
        static Session AtMenu(int seed = 1)
        {
            var s = new Session(seed);
            s.Run("wait 3");
            s.Run("tap AcceptAll");
            s.Run("wait 1");
            return s;
        }

        static HolidayEventController Holiday => HolidayEventController.Instance;

        /// <summary>
        /// Reads the objective's stored value from the current MissionSet as a float, so assertions
        /// compare it with 1f or a saved count.
        /// </summary>
        static float Progress(Mission.Objective objective) => MissionSet.Current.GetData(objective).value;

        [Fact]
        public void DailyChallengeShowsTodaysMissionAndItsButtonsWork()
        {
            using var s = AtMenu();
            var badge = UnityEngine.Object.FindObjectOfType<BadgeEventLimitedUI>();
            Assert.Contains("Timer: " + badge.textTimer.text, s.Run("show"));
            // The badge's timer text has to parse as a TimeSpan and lie within two seconds of the
            // controller's own time to the next reset.
            var left = TimeSpan.Parse(badge.textTimer.text) - Holiday.NextResetDurationTimeSpan;
            Assert.True(Math.Abs(left.TotalSeconds) < 2);
            // The icon stays off here; the Claimable test below expects it on.
            Assert.False(badge.notificationIcon.activeSelf);

            s.Run("tap DailyChallenge");
            s.Run("wait 1.5");
            var screen = s.Run("show");
            Assert.Contains("Mission: Play 3 games", screen);
            Assert.Contains("Status: 0/3", screen);

            // Skip (an ad watched) completes the mission and opens the giftbox at once: coins.
            s.Run("tap Skip");
            s.Run("wait 3");
            Assert.Equal(MissionStatus.Expired, Holiday.MissionStatus);
            // Only one of these five coin totals may follow the Skip, and the result screen must
            // show that same total.
            Assert.Contains(UserData.Coins, new long[] { 5, 20, 30, 40, 50 });
            Assert.Contains("CoinRewardAmount: " + UserData.Coins, s.Run("show"));

            // Refresh (an ad watched) brings the next day's mission.
            s.Run("tap Okay");
            s.Run("wait 1");
            s.Run("tap Refresh");
            s.Run("wait 1");
            Assert.Contains("Mission: Get 3 wins", s.Run("show"));
            Assert.Equal(MissionStatus.Incomplete, Holiday.MissionStatus);

            s.Run("tap Back");
            s.Run("wait 1.5");
            // Removing carriage returns lets the "\n" match on any line ending; the newline right
            // after Menu means no other scene, such as Game, is still loaded.
            Assert.Contains("scenes: Main, Menu\n", s.Run("show").Replace("\r", ""));
        }

        [Fact]
        public void DailyChallengePlayStartsTheMissionModeAndAMatchMakesItClaimable()
        {
            using var s = AtMenu();
            // At 2 of 3, one match completes the mission; setting Solo first shows that Play
            // switches the saved mode to Classic.
            MissionSet.Current.SetValue(Mission.Objective.HolidayEventPlay3Games, 2);
            SecurePrefs.SetInt("user_game_mode", (int)GameController.GameMode.Solo);

            s.Run("tap DailyChallenge");
            s.Run("wait 1.5");
            s.Run("tap Play");
            s.Run("wait 8");
            Assert.Equal((int)GameController.GameMode.Classic, SecurePrefs.GetInt("user_game_mode"));
            Assert.True(SceneManager.GetSceneByName("Game").isLoaded);

            // The long wait lets the match run to its end with no input, which counts the third
            // game and makes the mission claimable.
            s.Run("wait 130");
            Assert.Equal(MissionStatus.Claimable, Holiday.MissionStatus);

            // Claimable holds the day: a reset that falls due now does not replace the mission.
            SecurePrefs.SetLong("holiday_event_next_reset", DateTime.Now.AddMinutes(-1).Ticks);
            s.Restart();
            s.Run("wait 3");
            Assert.True(UnityEngine.Object.FindObjectOfType<BadgeEventLimitedUI>().notificationIcon.activeSelf);
            Assert.Equal(Mission.Objective.HolidayEventPlay3Games, Holiday.GetCurrentMission().objective);

            s.Run("tap DailyChallenge");
            s.Run("wait 1.5");
            s.Run("tap Open");
            s.Run("wait 3");
            Assert.True(UserData.Coins > 0);
            // Once the prize is redeemed, the reset that fell due starts the next day's mission.
            Assert.Equal(1, Holiday.DayCount);
            Assert.Equal(MissionStatus.Incomplete, Holiday.MissionStatus);
        }

        [Fact]
        public void DailyGiftboxRarelyGivesAnUnownedCoinCosmeticInsteadOfCoins()
        {
            // About one opening in a hundred gives a skin: the first seed that rolls it.
            for (int seed = 1; seed < 400; seed++)
            {
                using var s = AtMenu(seed);
                var owned = Cosmetics.GetAllCosmetics().Where(c => c.isUnlocked()).Select(c => c.id).ToList();
                s.Run("tap DailyChallenge");
                s.Run("wait 1.5");
                s.Run("tap Skip");
                s.Run("wait 3");
                var won = Cosmetics.GetAllCosmetics().Where(c => c.isUnlocked() && !owned.Contains(c.id)).ToList();
                if (UserData.Coins > 0)
                {
                    Assert.Empty(won);
                    continue;
                }
                var skin = Assert.Single(won);
                Assert.Equal(CosmeticsBase.UnlockedType.Coin, skin.unlockType);
                return;
            }
            Assert.Fail("no giftbox gave a cosmetic");
        }

        [Fact]
        public void ANewMissionBeginsAtTheResetTime()
        {
            using var s = AtMenu();
            s.Run("tap DailyChallenge");
            s.Run("wait 1.5");
            Assert.Equal(0, Holiday.DayCount);
            // A daily reset time other than ten o'clock: half an hour from now, or half an hour
            // ago before ten.
            var reset = DateTime.Now.AddMinutes(DateTime.Now.Hour >= 10 ? 30 : -30);
            Holiday.resetHour = reset.Hour;
            Holiday.resetMinute = reset.Minute;

            // The clock reaches the reset time a second from now, while the screen is open.
            typeof(HolidayEventController).GetField("nextResetTicks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(Holiday, DateTime.Now.AddSeconds(1).Ticks);
            s.Run("wait 0.5");
            Assert.Equal(0, Holiday.DayCount);
            System.Threading.Thread.Sleep(1000);
            s.Run("wait 1");
            Assert.Equal(1, Holiday.DayCount);
            Assert.Contains("Mission: Get 3 wins", s.Run("show"));
            // After the reset, the time to the next one is recomputed and must lie between zero
            // and one day.
            Assert.True(Holiday.NextResetDurationTicks > 0);
            Assert.True(Holiday.NextResetDurationTicks <= TimeSpan.TicksPerDay);
        }

        [Fact]
        public void EventBadgeOpensTheWinterRewardAndPlayStartsItsMode()
        {
            using var s = AtMenu();
            s.Run("tap Event");
            s.Run("wait 2");
            var screen = s.Run("show");
            Assert.Contains("Mission: Collect 50 snowmen in Classic", screen);
            Assert.Contains("Percentage: 0/50", screen);
            // The winter event has one reward, so the arrows are hidden.
            Assert.DoesNotContain("Next", screen.Substring(screen.IndexOf("buttons:")));

            s.Run("tap Back");
            s.Run("wait 3");
            screen = s.Run("show").Replace("\r", "");
            Assert.Contains("scenes: Main, Menu\n", screen);
            // The menu's buttons in the order the screen lists them, with both event entries back.
            Assert.Contains("buttons: Settings, Coins, Play, DailyChallenge, Event", screen);

            SecurePrefs.SetInt("user_game_mode", (int)GameController.GameMode.Solo);
            s.Run("tap Event");
            s.Run("wait 2");
            s.Run("tap Play");
            s.Run("wait 8");
            Assert.Equal((int)GameController.GameMode.Classic, SecurePrefs.GetInt("user_game_mode"));
            Assert.True(SceneManager.GetSceneByName("Game").isLoaded);
        }

        [Fact]
        public void EventRewardWonShowsCompleteInsteadOfPlay()
        {
            using var s = AtMenu();
            // The snowman objective is preset to its full 50, so the event screen opens already
            // won.
            MissionSet.Current.SetValue(Mission.Objective.Collect50SnowmanInClassic, 50);
            s.Run("tap Event");
            s.Run("wait 2");
            var screen = s.Run("show").Replace("\r", "");
            Assert.Contains("Percentage: 50/50", screen);
            Assert.Contains("Complete: Complete", screen);
            // Play is gone from the list: only Back and Coins remain.
            Assert.Contains("buttons: Back, Coins\n", screen);
        }

        [Fact]
        public void WatchAdsMissionCountsTheCosmeticsAd()
        {
            using var s = AtMenu();
            s.Run("tap Cosmetics");
            s.Run("wait 2");
            s.Run("tap Previous");
            s.Run("wait 1");
            Assert.Contains("Progress: 0/25", s.Run("show"));
            // One ad moves both the line on the screen and the WatchAds3 value from 0 to 1.
            s.Run("tap WatchAd");
            s.Run("wait 1");
            Assert.Contains("Progress: 1/25", s.Run("show"));
            Assert.Equal(1f, Progress(Mission.Objective.WatchAds3));
        }

        /// <summary>Steers the human as a player would: toward the nearest weaker rival, else the nearest free follower.</summary>
        static void Chase(Session s, float seconds)
        {
            // Steps of half a second, until the time is used up or the game ends. Each step picks
            // a lower-level rival first, else a follower with no leader, the nearest of either.
            for (float t = 0; t < seconds && !GameController.Instance.GameEnded; t += 0.5f)
            {
                var me = GameController.Instance.CurrentPlayer;
                var rival = UnityEngine.Object.FindObjectsOfType<Player>()
                    .Where(p => p != me && p.CurrentLevel < me.CurrentLevel)
                    .OrderBy(p => (p.transform.position - me.transform.position).sqrMagnitude).FirstOrDefault();
                var free = UnityEngine.Object.FindObjectsOfType<FollowerComponent>()
                    .Where(f => f.currentLeader == null)
                    .OrderBy(f => (f.transform.position - me.transform.position).sqrMagnitude).FirstOrDefault();
                var target = rival != null ? rival.transform : free?.transform;
                // No drag when the human is inactive, nothing is left to chase, or the target
                // already sits at the human's position.
                if (!me.gameObject.activeSelf || target == null || target.position == me.transform.position)
                {
                    s.Run("wait 0.5");
                    continue;
                }
                // The way is flattened to the ground and turned by the inverse of the camera's
                // POV, so it becomes a screen drag of length 300. For example, with POV at
                // identity and a target straight along world +x, the command is "drag 300 0 0.5".
                var way = target.position - me.transform.position;
                way.y = 0f;
                way = UnityEngine.Quaternion.Inverse(GameController.Instance.POV) * way.normalized * 300f;
                s.Run(FormattableString.Invariant($"drag {way.x:F0} {way.z:F0} 0.5"));
            }
        }

        [Fact]
        public void MatchCountsMissionsKeepsThemAcrossARestartAndUnlocksTheReward()
        {
            using var s = AtMenu(seed: 4);
            // With Classic plays at 2 of 3, this one match completes that mission; the experience
            // is preset before the match as well.
            MissionSet.Current.SetValue(Mission.Objective.Play3TimesInClassicMode, 2);
            SecurePrefs.SetLong("user_exp", 199);
            s.Run("tap Play");
            s.Run("wait 10");
            // The bots are held still so they neither move nor reach the props before the human
            // does.
            foreach (var bot in GameController.Instance.AllPlayers.Where(p => p.IsBot))
            {
                bot.DisableAllFunctionality();
            }

            // With the bots held still: a snowman and the map's props as the human's circle
            // reaches them (a wall that then tips over).
            var player = GameController.Instance.CurrentPlayer.transform.position;
            // Trees may already be hit at the start, so the count is read first and the test moves
            // a tree that is not yet hit.
            float trees = Progress(Mission.Objective.HitTree50);
            UnityEngine.Object.FindObjectsOfType<Tree>().First(t => !t.hitByPlayer).transform.position = player;
            UnityEngine.Object.FindObjectOfType<Chair>().transform.position = player;
            UnityEngine.Object.FindObjectOfType<SnowmanComponent>().transform.position = player;
            var wall = UnityEngine.Object.FindObjectOfType<Wall>();
            wall.transform.position = player;
            s.Run("wait 0.5");
            // A 90-degree turn about x from the wall's start rotation tips it over while it is
            // inside the human's circle.
            wall.transform.localEulerAngles = wall.startRotation + new Vector3(90f, 0f, 0f);
            s.Run("wait 4");
            Assert.Equal(trees + 1, Progress(Mission.Objective.HitTree50));
            Assert.Equal(1f, Progress(Mission.Objective.GrabChair10InClassic));
            Assert.Equal(1f, Progress(Mission.Objective.Destroy10WallsInClassic));
            Assert.Equal(1f, Progress(Mission.Objective.Collect50SnowmanInClassic));

            // A win opens the chest; closing it lets the result grant the experience (a level up).
            Chase(s, 120);
            Assert.True(Progress(Mission.Objective.Get50EliminationsInTotal) >= 1);
            Assert.True(Progress(Mission.Objective.Gather1000FollowersFromOtherPlayer) >= 1);
            s.Run("wait 20");
            s.Run("tap Close");
            s.Run("wait 5");
            // The chase may hit more trees on its way.
            float treesHit = Progress(Mission.Objective.HitTree50);

            // The restart checks that the match's mission progress was saved and outlasts a new
            // start.
            s.Restart();
            s.Run("wait 3");
            Assert.Equal(1f, Progress(Mission.Objective.Play20Times));
            Assert.Equal(1f, Progress(Mission.Objective.Reach1stInClassic));
            Assert.Equal(1f, Progress(Mission.Objective.ReachRankHotshot));
            Assert.Equal(treesHit, Progress(Mission.Objective.HitTree50));
            Assert.True(Progress(Mission.Objective.Get50EliminationsInTotal) >= 1);

            // Play 3 times in Classic (the 6th outfit of the free list) is owned now, so no mission shows.
            Assert.True(Cosmetics.IsUnlocked("cosmetic_11"));
            s.Run("tap Cosmetics");
            s.Run("wait 2");
            // Five taps of Next go from the first outfit to the sixth. The first line of the
            // screen confirms it is still the Cosmetics screen.
            for (int i = 0; i < 5; i++)
            {
                s.Run("tap Next");
                s.Run("wait 0.5");
            }
            var screen = s.Run("show");
            Assert.Contains("Cosmetics", screen.Substring(0, screen.IndexOf('\n')));
            Assert.DoesNotContain("Mission: Play 3 times in Classic mode", screen);
        }
    }
}
