using System;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Follower.Tests
{
    /// <summary>Missions, the daily challenge and the event reward screen, driven from the menu.</summary>
    public class EventsTests
    {
        static Session AtMenu()
        {
            var s = new Session();
            s.Run("wait 3");
            s.Run("tap AcceptAll");
            s.Run("wait 1");
            return s;
        }

        static HolidayEventController Holiday => HolidayEventController.Instance;

        static float Progress(Mission.Objective objective) => MissionSet.Current.GetData(objective).value;

        [Fact]
        public void DailyChallengeShowsTodaysMissionAndItsButtonsWork()
        {
            using var s = AtMenu();
            var badge = UnityEngine.Object.FindObjectOfType<BadgeEventLimitedUI>();
            Assert.Contains("Timer: " + Holiday.NextResetDurationString, s.Run("show"));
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
            Assert.Contains(UserData.Coins, new long[] { 5, 20, 30, 40, 50 });
            Assert.Contains("CoinRewardAmount: " + UserData.Coins, s.Run("show"));

            // Refresh (an ad watched) brings the next day's mission.
            s.Run("tap Okay");
            s.Run("tap Refresh");
            s.Run("wait 1");
            Assert.Contains("Mission: Get 3 wins", s.Run("show"));
            Assert.Equal(MissionStatus.Incomplete, Holiday.MissionStatus);

            s.Run("tap Back");
            s.Run("wait 1.5");
            Assert.Contains("scenes: Main, Menu\n", s.Run("show").Replace("\r", ""));
        }

        [Fact]
        public void DailyChallengePlayStartsTheMissionModeAndAMatchMakesItClaimable()
        {
            using var s = AtMenu();
            MissionSet.Current.SetValue(Mission.Objective.HolidayEventPlay3Games, 2);
            SecurePrefs.SetInt("user_game_mode", (int)GameController.GameMode.Solo);

            s.Run("tap DailyChallenge");
            s.Run("wait 1.5");
            s.Run("tap Play");
            s.Run("wait 8");
            Assert.Equal((int)GameController.GameMode.Classic, SecurePrefs.GetInt("user_game_mode"));
            Assert.True(SceneManager.GetSceneByName("Game").isLoaded);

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
        public void ANewMissionBeginsAtTheResetTime()
        {
            using var s = AtMenu();
            Assert.Equal(0, Holiday.DayCount);
            SecurePrefs.SetLong("holiday_event_next_reset", DateTime.Now.AddMinutes(-1).Ticks);
            s.Restart();
            s.Run("wait 3");
            Assert.Equal(1, Holiday.DayCount);
            Assert.Equal(Mission.Objective.HolidayEventGet3Wins, Holiday.GetCurrentMission().objective);
            Assert.True(Holiday.NextResetDurationTicks > 0);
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
        public void WatchAdsMissionCountsTheCosmeticsAd()
        {
            using var s = AtMenu();
            s.Run("tap Cosmetics");
            s.Run("wait 2");
            s.Run("tap Previous");
            s.Run("wait 1");
            Assert.Contains("Progress: 0/25", s.Run("show"));
            s.Run("tap WatchAd");
            s.Run("wait 1");
            Assert.Contains("Progress: 1/25", s.Run("show"));
            Assert.Equal(1f, Progress(Mission.Objective.WatchAds3));
        }

        [Fact]
        public void MatchCountsMissionsKeepsThemAcrossARestartAndUnlocksTheReward()
        {
            using var s = AtMenu();
            MissionSet.Current.SetValue(Mission.Objective.Play3TimesInClassicMode, 2);
            SecurePrefs.SetLong("user_exp", 199);
            s.Run("tap Play");
            s.Run("wait 8");

            // The map's props as the human's circle reaches them (a wall that then tips over).
            var player = GameController.Instance.CurrentPlayer.transform.position;
            UnityEngine.Object.FindObjectOfType<Tree>().transform.position = player;
            UnityEngine.Object.FindObjectOfType<Chair>().transform.position = player;
            var wall = UnityEngine.Object.FindObjectOfType<Wall>();
            wall.transform.position = player;
            s.Run("wait 0.5");
            wall.transform.localEulerAngles = wall.startRotation + new Vector3(90f, 0f, 0f);
            s.Run("wait 4");
            Assert.Equal(1f, Progress(Mission.Objective.HitTree50));
            Assert.Equal(1f, Progress(Mission.Objective.GrabChair10InClassic));
            Assert.Equal(1f, Progress(Mission.Objective.Destroy10WallsInClassic));

            s.Run("wait 130");
            s.Restart();
            s.Run("wait 3");
            Assert.Equal(1f, Progress(Mission.Objective.Play20Times));
            Assert.Equal(1f, Progress(Mission.Objective.ReachRankHotshot));
            Assert.Equal(1f, Progress(Mission.Objective.HitTree50));
            Assert.True(Cosmetics.IsUnlocked("cosmetic_11"));
        }
    }
}
