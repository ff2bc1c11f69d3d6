/*
 * Drives an NPC away from a stronger nearby group: Act steers it to the point opposite the nearest
 * magnet, and Reason picks a transition from the condition GetCondition reports. Reason only
 * requests transitions through SetTransition, and each state's transition map decides the next
 * state. Of the conditions GetCondition returns, only TargetPlayerFollowerMore reaches the default
 * branch, where the NPC may give up by chance according to its difficulty.
 */
using UnityEngine;

using Follower;

public class RunawayState : FSMState
{
    Player otherPlayer;
    Player thisPlayer;

    public RunawayState()
    {
        stateID = StateID.Runaway;
    }

    public override void Act(NPC npc)
    {
        Runaway(npc);
    }

    public override void Reason(NPC npc)
    {
        Condition condition = npc.GetCondition();

        switch (condition)
        {
            case Condition.NoTarget:
                // NPC Leader left: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.PlayerFollowerNo:
                // NPC has no follower: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetPlayerFollowerNo:
                // Target does not have follower: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetPlayerFollowerFewer:
                // Target has fewer follower then NPC: Chase
                npc.SetTransition(Transition.SawFollowerEnemyWeak);
                break;
            case Condition.TargetPlayerFollowerSame:
                // NPC has the same number of follower: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetFollowerSelf:
                // NPC leader collided with self: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetFollowerStandalone:
                // Target is follower standalone: Chase
                npc.SetTransition(Transition.SawFollowerStandalone);
                npc.EnablePathCalculation();
                break;
            default:
                // Random.Range with int arguments excludes the maximum, so random is 0 to 99. Easy
                // gives up with a 40% chance on each Reason call and Normal with 10%. Hard never
                // gives up, and neither does any Difficulty not listed.
                int random = Random.Range(0, 100);
                switch (npc.Difficulty)
                {
                    case Difficulty.Easy:
                        if (random < 40)
                        {
                            npc.SetTransition(Transition.LostFollower);
                            npc.EnablePathCalculation();
                        }
                        break;
                    case Difficulty.Normal:
                        if (random < 10)
                        {
                            npc.SetTransition(Transition.LostFollower);
                            npc.EnablePathCalculation();
                        }
                        break;
                    case Difficulty.Hard:
                        break;
                }
                break;
        }
    }

    private void Runaway(NPC npc)
    {
        // Steering is skipped when there is no magnet or it has no leader. Otherwise a new path is
        // requested on each call, and GoTo then moves along whatever path the NPC holds.
        if (npc.GetCondition() != Condition.NoTarget)
        {
            if (npc.GetCondition() != Condition.TargetFollowerStandalone)
            {
                Vector3 distance = npc.NearbyMagnet.transform.position - npc.transform.position;
                // Negating the offset gives the point opposite the magnet at the same distance: an
                // NPC at (0,0,0) with the magnet at (2,0,1) gets the goal (-2,0,-1).
                Vector3 direction = distance * -1;
                npc.GetPath(npc.transform.position + direction);
            }
        }

        npc.GoTo(1.0f);
    }
}
