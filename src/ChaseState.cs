using Follower;

public class ChaseState : FSMState
{
    public ChaseState()
    {
        stateID = StateID.Chase;
    }

    public override void Act(NPC npc)
    {
        Chase(npc);
    }

    /// <summary>
    /// Every case that returns to patrol also re-enables path calculation. NoTarget, an equal-level
    /// target, a target without followers and the NPC's own follower all lead back to patrol.
    /// </summary>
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
            case Condition.TargetPlayerFollowerNo:
                // Target does not have follower: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetPlayerFollowerSame:
                // NPC has the same number of follower and collided with other NPC: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetFollowerSelf:
                // NPC leader collided with self: Patrol
                npc.SetTransition(Transition.LostFollower);
                npc.EnablePathCalculation();
                break;
            case Condition.TargetPlayerFollowerMore:
                // If my difficulty is not hard and the target is a harder bot, then I will not run from him!
                if (npc.Difficulty != Difficulty.Hard)
                {
                    if (npc.NearbyMagnet.currentLeader.IsBot)
                    {
                        Difficulty targetDifficulty = npc.NearbyMagnet.currentLeader.GetComponent<NPC>().Difficulty;
                        // Difficulty is compared by its enum order. A bot at a higher level of
                        // that order is never fled from by a weaker NPC that is not Hard.
                        if (npc.Difficulty < targetDifficulty)
                        {
                            break;
                        }
                    }
                }

                // NPC collided with other NPC that has more follower: Run Away
                npc.SetTransition(Transition.SawFollowerEnemyStrong);
                npc.EnablePathCalculation();
                break;
            default:
                break;
        }
    }

    private void Chase(NPC npc)
    {
        // Check if NPC is null
        if (npc == null)
        {
            return;
        }

        // Check if the NPC closest target is null, and check for reference loss
        if (npc.NearbyMagnet == null)
        {
            return;
        }

        FollowerComponent closestMagnet = npc.NearbyMagnet;

        // Only a NullReferenceException is swallowed. GoTo below still runs on whatever path is
        // already set.
        try
        {
            npc.GetPath(closestMagnet.transform.position);
        }
        catch (System.NullReferenceException)
        {
            // In case of target lost
        }

        npc.GoTo(1.0f);
    }
}
