/*
 * Turns gameplay events into increments on the current MissionSet, one method per event.
 * Classic-only objectives are gated by comparing the runtime type name of the game flow with
 * "ClassicFlowController"; other objectives count in every mode. Callers invoke the matching
 * method each time the event happens.
 */
using Five;

namespace Follower
{
    public class MissionManager : SceneSingleton<MissionManager>
    {
        public void PlayGame()
        {
            // The match is on the exact type name string, so a subclass of the classic flow with
            // another name would not count.
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                MissionSet.Current.Increment(Mission.Objective.Play3TimesInClassicMode, 1);
            }
            
            // Counted in every mode, so a classic game advances both objectives.
            MissionSet.Current.Increment(Mission.Objective.Play20Times, 1);
        }

        public void PlayerDestroyWall()
        {
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                MissionSet.Current.Increment(Mission.Objective.Destroy10WallsInClassic, 1);
            }
        }

        public void PlayerHitTree()
        {
            MissionSet.Current.Increment(Mission.Objective.HitTree50, 1);
            
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
            }
        }

        public void PlayerDragChair()
        {
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                MissionSet.Current.Increment(Mission.Objective.GrabChair10InClassic, 1);
            }
        }

        public void PlayerGetFollowerFromOtherPlayer()
        {
            MissionSet.Current.Increment(Mission.Objective.Gather1000FollowersFromOtherPlayer, 1);
        }
        
        public void PlayerReachAllMapCorners()
        {
        }

        public void PlayerGetFollower()
        {
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                MissionSet.Current.Increment(Mission.Objective.Reach700FollowersInClassic, 1);
            }
        }

        public void PlayerKill()
        {
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                MissionSet.Current.Increment(Mission.Objective.Get5KillsInClassic, 1);
            }
            
            // Every kill counts here, in any mode.
            MissionSet.Current.Increment(Mission.Objective.Get50EliminationsInTotal, 1);
        }

        public void PlayerRankFirst()
        {
            if (GameController.Instance.GetFlow.GetType().Name == "ClassicFlowController")
            {
                // One first place advances all three classic objectives by one each.
                MissionSet.Current.Increment(Mission.Objective.Reach1stInClassic, 1);
                MissionSet.Current.Increment(Mission.Objective.Get15WinsInClassic, 1);
                MissionSet.Current.Increment(Mission.Objective.Get5WinsInClassic, 1);
            }
        }

        public void PlayerLevelUp(int level)
        {
            // Counting starts from the stored level, so each level gained adds one to every rank
            // objective; stored 3 and level 5 gives two increments each, and a level not above the
            // stored one changes nothing.
            var i = UserData.Level;

            while (i < level)
            {
                MissionSet.Current.Increment(Mission.Objective.ReachRankHotshot, 1);
                MissionSet.Current.Increment(Mission.Objective.ReachRankVIP, 1);
                MissionSet.Current.Increment(Mission.Objective.ReachRankSuperstar, 1);
                MissionSet.Current.Increment(Mission.Objective.ReachRankWorldStar, 1);
                MissionSet.Current.Increment(Mission.Objective.ReachRankIcon, 1);
                MissionSet.Current.Increment(Mission.Objective.ReachRankLegend, 1);
                i++;
            }
        }
    }
}
