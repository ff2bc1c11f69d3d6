/*
 * Plays whole matches through scripted menu commands and checks what follows them: the result,
 * revive and chest screens, the solo progress bar and the map's props. Play opens a session, which
 * can take a remote config string. It can pick a mode in the selector, then taps Play and waits
 * out the warm-up. Steer and Eliminate turn a world direction into a screen drag by undoing the
 * camera rotation. Finish and WaitUntil move time on in half-second steps until a condition holds.
 * Tests read the game's text output from "show" and the values stored in SecurePrefs.
 */
using System;
using System.Linq;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Follower.Tests
{
    /// <summary>Matches played from the menu, their result and chest screens, and the map's props.</summary>
    public class MatchTests
    {
        /// <summary>A match of the mode picked in the selector, started with Play and past its warm-up.</summary>
        static Session Play(string mode = null, string remote = null)
        {
            var session = new Session(remote: remote);
            session.Run("wait 2");
            session.Run("tap AcceptAll");
            session.Run("wait 2");
            // The mode is picked in the selector and the menu is left with Back before Play is
            // tapped.
            if (mode != null)
            {
                session.Run("tap Modes");
                session.Run("wait 1");
                session.Run("tap " + mode);
                session.Run("wait 0.5");
                session.Run("tap Back");
                session.Run("wait 2");
            }
            session.Run("tap Play");
            session.Run("wait 10");
            return session;
        }

        /// <summary>
        /// The human is read again on each use, because PlayAgain replaces GameController.Instance.
        /// </summary>
        static Player Human => GameController.Instance.CurrentPlayer;

        static string[] Scenes()
        {
            // Collects the names of all loaded scenes; the tests use them to tell which screens
            // are open.
            return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
        }

        /// <summary>Drags toward a point of the map, turning the screen direction by the camera's yaw.</summary>
        static void Steer(Session session, Vector3 target, float near = 0.5f)
        {
            // At most 120 drags, and it stops early once the human is deactivated.
            for (int i = 0; i < 120 && Human.gameObject.activeSelf; i++)
            {
                var offset = target - Human.transform.position;
                // Height is ignored, so the distance is measured along the ground.
                offset.y = 0f;
                if (offset.magnitude < near)
                {
                    return;
                }
                // The inverse of POV turns the world direction into screen axes, scaled to length
                // 100. With no rotation, a target straight along +z gives a drag of 0 and 100.
                var screen = Quaternion.Inverse(GameController.Instance.POV) * offset.normalized * 100f;
                // Invariant formatting writes dots as decimal marks in any culture. The drag lasts
                // min(0.5, distance/5), so a target 1 unit away gets 0.20 seconds and steering
                // slows down as the human gets close.
                session.Run(FormattableString.Invariant($"drag {screen.x:F1} {screen.z:F1} {Mathf.Min(0.5f, offset.magnitude / 5f):F2}"));
            }
        }

        static void WaitUntil(Session session, Func<bool> done, float seconds)
        {
            // Polls every half second until the time is up, then asserts, so a timeout fails the
            // test. Thirty seconds means at most 60 waits.
            for (float t = 0f; t < seconds && !done(); t += 0.5f)
            {
                session.Run("wait 0.5");
            }
            Assert.True(done());
        }

        /// <summary>Waits for the round to end; a dead human declines the revive.</summary>
        static void Finish(Session session)
        {
            WaitUntil(session, () => GameController.Instance.GameEnded || !Human.gameObject.activeSelf, 130f);
            // The human died before the round ended, so the revive offer appears after the wait.
            // The tap must answer "tapped NoThanks", which shows the button was there.
            if (!GameController.Instance.GameEnded)
            {
                session.Run("wait 1.5");
                Assert.Equal("tapped NoThanks", session.Run("tap NoThanks").Trim());
            }
            // After declining, the round must end within two seconds.
            WaitUntil(session, () => GameController.Instance.GameEnded, 2f);
        }

        /// <summary>
        /// Early in the round: leads the human into the circle of a bigger bot, which takes its
        /// followers until it is eliminated.
        /// </summary>
        static void Eliminate(Session session)
        {
            // Every 0.3 seconds for up to 16 seconds, the human is dragged toward a rival.
            for (float t = 0f; t < 16f && Human.gameObject.activeSelf; t += 0.3f)
            {
                // The highest-level active bot above the human is preferred.
                var bigger = GameController.Instance.AllPlayers.Where(p => p.IsBot && p.gameObject.activeSelf && p.CurrentLevel > Human.CurrentLevel)
                    .OrderByDescending(p => p.CurrentLevel).FirstOrDefault();
                if (bigger == null)
                {
                    // No rival has outgrown the human yet: the nearest one gathers free followers.
                    bigger = GameController.Instance.AllPlayers.Where(p => p.IsBot && p.gameObject.activeSelf)
                        .OrderBy(p => (p.transform.position - Human.transform.position).sqrMagnitude).First();
                    var free = GameController.Instance.AllFollowers.Where(f => f.currentLeader == null).ToList();
                    // The loop stops as soon as the bot outranks the human, or when no free
                    // follower is left.
                    for (int i = 0; i < free.Count && bigger.CurrentLevel <= Human.CurrentLevel; i++)
                    {
                        bigger.AddFollower(free[i]);
                        free[i].currentLeader = bigger;
                    }
                }
                var screen = Quaternion.Inverse(GameController.Instance.POV) * (bigger.transform.position - Human.transform.position).normalized * 100f;
                session.Run(FormattableString.Invariant($"drag {screen.x:F1} {screen.z:F1} 0.3"));
            }
            Assert.False(Human.gameObject.activeSelf);
        }

        /// <summary>Holds the bots still, for the tests of what the human reaches.</summary>
        static void HoldBots()
        {
            foreach (var bot in GameController.Instance.AllPlayers.Where(p => p.IsBot))
            {
                bot.DisableAllFunctionality();
            }
        }

        /// <summary>
        /// Finds the component of type T nearest the human that passes the filter. First throws
        /// when none matches.
        /// </summary>
        static T Nearest<T>(Func<T, bool> which = null) where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(which ?? (_ => true))
                .OrderBy(c => (c.transform.position - Human.transform.position).sqrMagnitude).First();
        }

        [Fact]
        public void ClassicMatchPlaysToItsResultAndBackToTheMenu()
        {
            using var session = Play();
            // The experience is set to 199 before the round; after the result, UserData.Level is
            // checked to be 1.
            SecurePrefs.SetLong("user_exp", 199);
            var bots = GameController.Instance.AllPlayers.Where(p => p.IsBot).ToList();
            var botStarts = bots.Select(b => b.transform.position).ToList();
            var start = Human.transform.position;

            Steer(session, Nearest<FollowerComponent>(f => f.currentLeader == null).transform.position);
            Assert.NotEqual(start, Human.transform.position);
            Assert.True(Human.FollowersCount > 1);
            // At least one bot has left its starting point, so the bots are active in this match.
            Assert.Contains(bots, b => b.transform.position != botStarts[bots.IndexOf(b)]);
            var screen = session.Run("show");
            Assert.Contains("GameTimer: 01:", screen);
            Assert.Contains("Position: 1", screen);
            var arrows = UnityEngine.Object.FindObjectsOfType<NavigationUI>().Select(a => a.textName.text).ToList();
            foreach (var bot in bots.Where(b => b.gameObject.activeSelf))
            {
                var view = CameraController.Instance.MainCamera.WorldToViewportPoint(bot.transform.position);
                // Bots more than 10% outside the viewport must have an arrow, and bots inside the
                // inner 80% must not. Bots in the band between are not checked, so a small camera
                // move can't flip the result.
                if (view.x < -0.1f || view.x > 1.1f || view.y < -0.1f || view.y > 1.1f)
                {
                    Assert.Contains(bot.PlayerName, arrows);
                }
                else if (view.x > 0.1f && view.x < 0.9f && view.y > 0.1f && view.y < 0.9f)
                {
                    Assert.DoesNotContain(bot.PlayerName, arrows);
                }
            }

            Finish(session);
            session.Run("wait 6");
            screen = session.Run("show");
            Assert.Contains("RankTitle: ", screen);
            var rewards = ResultClassicController.Instance.userInterface.typeTwo;
            // The coin reward shown matches the balance stored after the round.
            Assert.Equal("+" + SecurePrefs.GetLong("coins"), rewards.rewardCoins.textAmount.text);
            Assert.Equal(1, UserData.Level);

            // Continue unloads Game and returns to Menu, and Play loads Game again.
            session.Run("tap Continue");
            session.Run("wait 2");
            Assert.Contains("Menu", Scenes());
            Assert.DoesNotContain("Game", Scenes());
            session.Run("tap Play");
            session.Run("wait 10");
            Assert.Contains("Game", Scenes());
            Assert.True(Human.gameObject.activeSelf);
        }

        [Fact]
        public void EliminationShowsItsKillerAndPlayAgainStartsANewMatch()
        {
            // The remote string overrides two result settings for this session only.
            using var session = Play(remote: "{ \"result_classic\": { \"type\": \"0\" }, \"result_change_scene_type\": { \"scene_type\": \"1\" } }");
            Eliminate(session);
            session.Run("wait 1.5");
            session.Run("tap NoThanks");
            session.Run("wait 6");
            var screen = session.Run("show");
            Assert.Contains("Lose: GAME OVER", screen);
            Assert.Contains("KilledBy: Killed by " + Human.killedBy, screen);

            // The old controller is kept to show that PlayAgain builds a new one.
            var first = GameController.Instance;
            session.Run("tap PlayAgain");
            session.Run("wait 4");
            Assert.NotEqual(first, GameController.Instance);
            Assert.True(Human.gameObject.activeSelf);
            Assert.DoesNotContain("GAME OVER", session.Run("show"));
        }

        [Fact]
        public void ReviveByCoinsAdOrNoThanks()
        {
            using (var session = Play())
            {
                Eliminate(session);
                session.Run("wait 1.5");
                // With no coins, ReviveByCoins only shows the popup. After Ok, the ad revive
                // brings the human back with the round still running.
                session.Run("tap ReviveByCoins");
                Assert.Contains("popup: Oops! - Not enough coins!", session.Run("show"));
                session.Run("tap Ok");
                session.Run("tap ReviveByAd");
                session.Run("wait 1");
                Assert.True(Human.gameObject.activeSelf);
                Assert.False(GameController.Instance.GameEnded);
            }
            using (var session = Play())
            {
                // The balance goes from 50 to 30, so a coin revive costs 20.
                SecurePrefs.SetLong("coins", 50);
                Eliminate(session);
                session.Run("wait 1.5");
                session.Run("tap ReviveByCoins");
                session.Run("wait 1");
                Assert.True(Human.gameObject.activeSelf);
                Assert.Equal(30L, SecurePrefs.GetLong("coins"));
            }
            using (var session = Play())
            {
                Eliminate(session);
                session.Run("wait 1.5");
                session.Run("tap NoThanks");
                session.Run("wait 1");
                Assert.True(GameController.Instance.GameEnded);
                Assert.False(Human.gameObject.activeSelf);
            }
            using (var session = Play())
            {
                // Every spawn area has a player in it: no revive, and the round ends.
                Eliminate(session);
                session.Run("wait 1.5");
                // The colliders are placed after the human dies but before the revive tap, so the
                // revive's search for a free spawn finds them.
                foreach (var area in LevelController.Instance.playersSpawnerPosition)
                {
                    var rival = new GameObject("Rival") { layer = LayerMask.NameToLayer("Player") };
                    rival.AddComponent<SphereCollider>();
                    rival.transform.position = area.center;
                }
                session.Run("tap ReviveByAd");
                session.Run("wait 1");
                Assert.False(Human.gameObject.activeSelf);
                Assert.True(GameController.Instance.GameEnded);
            }
        }

        [Fact]
        public void SoloRoundShowsProgressThenCreditsItsReward()
        {
            using var session = Play("Solo");
            // Any follower will do here, since the human has no rival for it in Solo.
            Steer(session, Nearest<FollowerComponent>().transform.position);
            // A short wait lets the labels catch up with the follower count.
            session.Run("wait 0.1");
            Assert.True(Human.FollowersCount > 0);
            Assert.Contains("Best: BEST : " + Human.FollowersCount, session.Run("show"));
            Assert.True(((SoloFlowController)GameController.Instance.GetFlow).slider.value > 0f);

            WaitUntil(session, () => GameController.Instance.GameEnded, 125f);
            session.Run("wait 6");
            var screen = session.Run("show");
            Assert.Contains("Followers: " + Human.FollowersCount, screen);
            long coins = SecurePrefs.GetLong("coins");
            Assert.Contains("Amount: +" + coins, screen);
            // The experience gained equals the coins earned, and the follower count is stored as
            // the best solo score.
            Assert.Equal(coins, SecurePrefs.GetLong("user_exp"));
            Assert.Equal(Human.FollowersCount, SecurePrefs.GetInt("user_best_solo_score"));

            // DoubleReward doubles the stored balance: 12 coins become 24.
            session.Run("tap DoubleReward");
            session.Run("wait 1");
            Assert.Equal(2 * coins, SecurePrefs.GetLong("coins"));
            // The shipped reward type offers the double reward; the free spin is the other choice.
            ResultSoloController.Instance.FreeSpin();
            session.Run("wait 4");
            Assert.Contains("Menu", Scenes());
            Assert.Contains("Gacha", Scenes());
        }

        [Fact]
        public void StayRoundEndsOnItsResultAndReturnsToTheMenu()
        {
            using var session = Play("Stay");
            // Stay runs to its end with no steering, then shows the Classic result.
            WaitUntil(session, () => GameController.Instance.GameEnded, 125f);
            session.Run("wait 6");
            Assert.Contains("ResultClassic", Scenes());
            Assert.Contains("RankTitle: ", session.Run("show"));
            var rewards = ResultClassicController.Instance.userInterface.typeTwo;
            Assert.Equal("+" + SecurePrefs.GetLong("coins"), rewards.rewardCoins.textAmount.text);
            session.Run("tap Continue");
            session.Run("wait 2");
            Assert.Contains("Menu", Scenes());
            Assert.DoesNotContain("Game", Scenes());
        }

        [Fact]
        public void GiftBoxShowsTheChestScreenBeforeTheResult()
        {
            using var session = Play();
            // The bots are held still so only the human can reach the chest.
            HoldBots();
            Steer(session, Nearest<ChestComponent>().transform.position);
            // Taking the chest removes every chest from the map and sets ShouldShowChest.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ChestComponent>());
            Assert.True(GameController.Instance.ShouldShowChest);

            Finish(session);
            // The chest scene opens first and the result panel stays hidden until Close.
            session.Run("wait 2");
            Assert.Contains("Chest", Scenes());
            Assert.False(ResultClassicController.Instance.userInterface.typeTwo.itself.gameObject.activeSelf);
            session.Run("tap Close");
            session.Run("wait 2");
            Assert.DoesNotContain("Chest", Scenes());
            Assert.True(ResultClassicController.Instance.userInterface.typeTwo.itself.gameObject.activeSelf);
        }

        [Fact]
        public void SnowmenAreCollectedInClassic()
        {
            using var session = Play();
            HoldBots();
            // The map starts with exactly ten snowmen; after one is collected, the mission counter
            // reads 1 and the popup is gone two seconds later.
            Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<SnowmanComponent>().Length);
            Steer(session, Nearest<SnowmanComponent>().transform.position);
            session.Run("wait 0.5");
            Assert.True(UnityEngine.Object.FindObjectsOfType<SnowmanComponent>().Length < 10);
            Assert.Equal(1f, MissionSet.Current.GetData(Mission.Objective.Collect50SnowmanInClassic).value);
            Assert.Contains("1 Snowman Collected", session.Run("show"));
            session.Run("wait 2");
            Assert.DoesNotContain("Snowman Collected", session.Run("show"));
        }

        [Fact]
        public void PropsCountForMissionsAndSwitchLayersWithTheView()
        {
            using var session = Play();
            HoldBots();
            var wall = Nearest<Wall>();
            // Props get a looser 1-unit stop distance than followers.
            Steer(session, wall.transform.position, 1f);
            // A wall the human hits moves to the Default layer.
            Assert.True(wall.hitByPlayer);
            Assert.Equal(LayerMask.NameToLayer("Default"), wall.gameObject.layer);
            // Tilting the wall 60 degrees knocks it over; after 2.5 seconds it is deactivated and
            // counted for the mission.
            wall.transform.localRotation *= Quaternion.Euler(60f, 0f, 0f);
            // A wall that rests at 350 degrees and leans to 2 is upright.
            var leaning = UnityEngine.Object.FindObjectsOfType<Wall>().First(w => w != wall);
            // From 350 to 2 degrees is 12 degrees across zero, not 348, so the wall stays active.
            leaning.startRotation.x = 350f;
            leaning.transform.localRotation = Quaternion.Euler(2f, leaning.transform.localEulerAngles.y, 0f);
            session.Run("wait 2.5");
            Assert.False(wall.gameObject.activeSelf);
            Assert.True(leaning.gameObject.activeSelf);
            Assert.Equal(1f, MissionSet.Current.GetData(Mission.Objective.Destroy10WallsInClassic).value);

            // Follower.Tree is written in full because UnityEngine also has a Tree type.
            Steer(session, Nearest<Follower.Tree>().transform.position, 1f);
            Assert.Equal(1f, MissionSet.Current.GetData(Mission.Objective.HitTree50).value);
            Steer(session, Nearest<Chair>().transform.position, 1f);
            // The chair mission is only counted after the 3.5-second wait.
            session.Run("wait 3.5");
            Assert.Equal(1f, MissionSet.Current.GetData(Mission.Objective.GrabChair10InClassic).value);

            // Objects far from the view sit on the OutsideScreen layers, and a follower the human
            // reaches moves to Movable.
            var far = UnityEngine.Object.FindObjectsOfType<Chair>().OrderBy(c => (c.transform.position - Human.transform.position).sqrMagnitude).Last();
            Assert.Equal(LayerMask.NameToLayer("OutsideScreenEnvironment"), far.gameObject.layer);
            var follower = Nearest<FollowerComponent>(f => f.currentLeader == null && !f.GetComponentInChildren<Renderer>().isVisible);
            Assert.Equal(LayerMask.NameToLayer("OutsideScreen"), follower.gameObject.layer);
            Steer(session, follower.transform.position);
            Assert.Equal(LayerMask.NameToLayer("Movable"), follower.gameObject.layer);
            // The wanderer moves by itself even while the bots are held.
            var wanderer = UnityEngine.Object.FindObjectOfType<Wanderer>();
            var from = wanderer.transform.position;
            session.Run("wait 0.5");
            Assert.NotEqual(from, wanderer.transform.position);
        }
    }
}
