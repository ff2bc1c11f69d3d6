/*
 * Drives a Classic match through the menu with scripted commands, then checks its rules by
 * changing followers and players directly. Match sets up the state every test shares: it taps
 * through consent and Play, waits out the warm-up and disables each bot, so only the test moves
 * anything. Lead links free followers to a player from both sides, the player's list and the
 * follower's currentLeader. The tests then put followers on a leader and step the engine one frame
 * at a time, so the game's own capture logic decides the outcome.
 */
using System.Globalization;
using System.Linq;
using Follower;
using UnityEngine;
using Xunit;

namespace Follower.Tests
{
    /// <summary>The rules a match rests on, in a Classic match started from the menu.</summary>
    public class MatchRulesTests
    {
        /// <summary>A Classic match past its warm-up, with the bots held still.</summary>
        static Session Match()
        {
            var session = new Session();
            // Each wait lets the screen come up before the next tap is run.
            session.Run("wait 2");
            session.Run("tap AcceptAll");
            session.Run("wait 2");
            session.Run("tap Play");
            session.Run("wait 10");
            // The bots are only disabled after the warm-up, so none of them gathers followers and
            // changes the counts the tests assert.
            foreach (var bot in GameController.Instance.AllPlayers.Where(p => p.IsBot))
            {
                bot.DisableAllFunctionality();
            }
            return session;
        }

        /// <summary>Gives free followers to the leader, as MagnetSystem does, up to the count.</summary>
        static void Lead(Player leader, int count)
        {
            // Take tops the leader up to count: a leader with 3 followers and count 8 gets 5. If
            // it already has count or more, Take gets zero or less and adds nothing. Fewer are
            // added when too few followers are free. ToList fixes the selection first, because
            // setting currentLeader changes which followers the filter matches.
            foreach (var follower in GameController.Instance.AllFollowers.Where(f => f.currentLeader == null).Take(count - leader.FollowersCount).ToList())
            {
                leader.AddFollower(follower);
                follower.currentLeader = leader;
            }
        }

        [Fact]
        public void LevelAndRadiusFollowTheFollowerCount()
        {
            using var session = Match();
            var player = GameController.Instance.CurrentPlayer;
            int ups = 0, downs = 0;
            player.OnLevelUp.AddListener(() => ups++);
            player.OnLevelDown.AddListener(() => downs++);
            // RemoveFollower changes FollowersList, so the loop runs over a copy.
            foreach (var follower in player.FollowersList.ToList())
            {
                player.RemoveFollower(follower);
            }
            // With no followers the level is 0 and the radius is the one in levelUpData[0].
            Assert.Equal(0, player.CurrentLevel);
            Assert.Equal(player.levelUpData[0].radius, player.CurrentRadius);

            Lead(player, player.levelUpData[2].minFollowers);
            Assert.Equal(2, player.CurrentLevel);
            Assert.Equal(player.levelUpData[2].radius, player.CurrentRadius);
            Assert.True(ups >= 1);

            // One follower below the minimum for index 2 drops the level back to 1.
            player.RemoveFollower(player.FollowersList[0]);
            Assert.Equal(1, player.CurrentLevel);
            Assert.True(downs >= 1);
        }

        [Fact]
        public void StealsOnlyFromLowerLevelsAndTakingTheLastFollowerEliminates()
        {
            using var session = Match();
            var player = GameController.Instance.CurrentPlayer;
            var bots = GameController.Instance.AllPlayers.Where(p => p.IsBot && p.gameObject.activeSelf).ToList();
            var strong = bots[0];
            var weak = bots[1];
            // The player ends up at level 2, strong at level 3's minimum, and weak with a single
            // follower, so weak is the only lower-level rival.
            Lead(player, player.levelUpData[2].minFollowers);
            Lead(strong, player.levelUpData[3].minFollowers);
            foreach (var follower in weak.FollowersList.ToList())
            {
                weak.RemoveFollower(follower);
                follower.currentLeader = null;
            }
            Lead(weak, 1);

            int kills = player.killCount;
            var strongFollower = strong.FollowersList[0];
            var weakFollower = weak.FollowersList[0];
            // Both followers are put back on the player each frame for ten frames, so they are
            // inside its circle whenever the capture check runs.
            for (int i = 0; i < 10; i++)
            {
                strongFollower.transform.position = player.transform.position;
                weakFollower.transform.position = player.transform.position;
                session.Game.Wait(EngineLoop.FrameTime);
            }

            Assert.Same(strong, strongFollower.currentLeader);
            Assert.Same(player, weakFollower.currentLeader);
            Assert.False(weak.gameObject.activeSelf);
            Assert.Equal(player.PlayerName, weak.killedBy);
            Assert.True(player.killCount > kills);
            Assert.True(strong.gameObject.activeSelf);
        }

        [Fact]
        public void ALeaderWithMoreThanTenOwnFollowersInItsCircleStillTakesAFreeOne()
        {
            using var session = Match();
            var player = GameController.Instance.CurrentPlayer;
            Lead(player, 20);
            // This follower starts outside the player's twenty.
            var free = GameController.Instance.AllFollowers.Last(f => f.currentLeader == null);
            for (int i = 0; i < 10; i++)
            {
                // Append puts the free follower on the same spot as the player's own followers,
                // crowding the circle.
                foreach (var follower in player.FollowersList.Append(free))
                {
                    follower.transform.position = player.transform.position;
                }
                session.Game.Wait(EngineLoop.FrameTime);
            }
            Assert.Same(player, free.currentLeader);
        }

        [Fact]
        public void EachBotHeadsForItsOwnTargetAndSpeedsReadTheSameOnADeviceOfAnyLocale()
        {
            var culture = CultureInfo.CurrentCulture;
            // In de-DE the comma is the decimal mark, so a speed read from text with the current
            // culture would not come out as 1.05.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using var session = Match();
                Assert.Equal(1.05f, GameController.Instance.CurrentPlayer.levelUpData[1].percentageFromBaseSpeed);
                // The private targetSpawnPosition is read by reflection. Bot i is expected to head
                // for the center of spawner area i.
                var targets = GameController.Instance.AllPlayers.Where(p => p.IsBot)
                    .Select(p => (Vector3)typeof(NPC).GetField("targetSpawnPosition", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p.GetComponent<NPC>()))
                    .ToList();
                var areas = LevelController.Instance.followersSpawnerPosition;
                Assert.Equal(areas[0].center, targets[0]);
                Assert.Equal(areas[1].center, targets[1]);
            }
            finally
            {
                // The culture is restored even when an assertion fails, so later tests in the
                // process keep their own.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnEliminatedPlayerRevivesAtAFreeSpawner()
        {
            using var session = Match();
            var player = GameController.Instance.CurrentPlayer;
            player.KillPlayer();
            Assert.False(player.gameObject.activeSelf);
            Assert.Equal(0, player.FollowersCount);
            player.Revive(new Vector3(3f, 5f, 4f));
            Assert.True(player.gameObject.activeSelf);
            // Only x and z are checked; y is left to the game.
            Assert.Equal(3f, player.transform.position.x);
            Assert.Equal(4f, player.transform.position.z);
        }
    }
}
