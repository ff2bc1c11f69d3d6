/*
 * Tests check the saved first-run defaults, mission progress and the rewards that completed
 * missions unlock. Each test opens a fresh Session, whose data folder is deleted when the test
 * ends. Missions are reached through MissionSet.Current, and every result is read back through
 * SecurePrefs. One test calls MissionSet.Save before Restart, which shows that progress outlives a
 * new start on the same folder.
 */
using System.Collections.Generic;
using Five;
using Follower;
using Xunit;

namespace Follower.Tests
{
    /// <summary>Mission progress and unlocks and the first-run defaults.</summary>
    public class MetaRulesTests
    {
        [Fact]
        public void FirstRunOwnsAndEquipsTheFreeItems()
        {
            using var session = new Session();
            Assert.Equal("cosmetic_1", SecurePrefs.GetString("user_equipped_cosmetic"));
            Assert.Equal("face_1", SecurePrefs.GetString("user_equipped_face"));
            Assert.Equal("circle_1", SecurePrefs.GetString("user_equipped_circle"));
            Assert.True(SecurePrefs.GetBool("user_cosmetic_cosmetic_1") && SecurePrefs.GetBool("user_face_face_1") && SecurePrefs.GetBool("user_circle_circle_1"));
            // cosmetic_7 starts locked; the mission test below expects a completed Play20Times
            // mission to unlock it.
            Assert.False(SecurePrefs.GetBool("user_cosmetic_cosmetic_7"));
            Assert.Equal("Level1", SecurePrefs.GetString("user_map_scene_name"));
            Assert.True(SecurePrefs.GetBool("user_first_gacha"));
        }

        [Fact]
        public void ACompletedMissionUnlocksItsRewardOnceAndProgressSurvivesAStart()
        {
            using var session = new Session();
            var completed = new List<Mission>();
            MissionSet.OnMissionCompleted.AddListener(completed.Add);
            var missions = MissionSet.Current;
            // 19 is one short of the 20 plays, so the mission stays open and no completion event
            // fires yet.
            missions.Increment(Mission.Objective.Play20Times, 19);
            Assert.False(missions.IsCompleted(Mission.Objective.Play20Times));
            MissionSet.Save();
            session.Restart();

            missions = MissionSet.Current;
            Assert.Equal(19f, missions.GetData(Mission.Objective.Play20Times).value);
            // The listener is added again after the restart, so completions in the new start are
            // recorded into the same list.
            MissionSet.OnMissionCompleted.AddListener(completed.Add);
            missions.Increment(Mission.Objective.Play20Times, 1);
            // The second Increment pushes past the goal: the value stays at 20 and Assert.Single
            // shows the completion fired only once.
            missions.Increment(Mission.Objective.Play20Times, 1);
            Assert.True(missions.IsCompleted(Mission.Objective.Play20Times));
            Assert.Single(completed);
            Assert.Equal(20f, missions.GetData(Mission.Objective.Play20Times).value);
            Assert.True(SecurePrefs.GetBool("user_cosmetic_cosmetic_7"));

            // SetValue jumps straight to the goal, which completes a second mission and unlocks
            // map_3.
            missions.SetValue(Mission.Objective.Gather1000FollowersFromOtherPlayer, 1000);
            Assert.True(SecurePrefs.GetBool("user_map_map_3"));
            Assert.Equal(2, completed.Count);
        }

        [Fact]
        public void MatchEndResetsOnlyUnfinishedPerMatchCounters()
        {
            using var session = new Session();
            var missions = MissionSet.Current;
            missions.Increment(Mission.Objective.Get5KillsInClassic, 3);
            missions.Increment(Mission.Objective.Play20Times, 3);
            // The unfinished per-match kill counter drops to 0, while the running play count keeps
            // its 3.
            missions.ResetMissions();
            Assert.Equal(0f, missions.GetData(Mission.Objective.Get5KillsInClassic).value);
            Assert.Equal(3f, missions.GetData(Mission.Objective.Play20Times).value);
            missions.SetValue(Mission.Objective.Get5KillsInClassic, 5);
            // A per-match mission already at its goal of 5 stays completed through a reset.
            missions.ResetMissions();
            Assert.True(missions.IsCompleted(Mission.Objective.Get5KillsInClassic));
        }
    }
}
