using Follower;

public class PatrolState : FSMState
{
    public PatrolState()
    {
        stateID = StateID.Patrol;
    }

    public override void Act(NPC npc)
    {
        Patrol(npc);
    }

    /// <summary>
    /// There is no default case, so NoTarget, TargetFollowerSelf and PlayerFollowerNo keep the NPC
    /// patrolling without asking for a new path.
    /// </summary>
    public override void Reason(NPC npc)
    {
        Condition condition = npc.GetCondition();

        switch (condition)
        {
            case Condition.TargetPlayerFollowerNo:
                // Have target but no target has follower: Patrol
                npc.EnablePathCalculation();
                break;
            case Condition.TargetPlayerFollowerFewer:
                // Have target and target has fewer follower than its: Chase
                npc.SetTransition(Transition.SawFollowerEnemyWeak);
                npc.EnablePathCalculation();
                break;
            // An equal-level target neither triggers a chase nor requests a new path.
            case Condition.TargetPlayerFollowerSame:
                break;
            case Condition.TargetFollowerStandalone:
                // Target is follower standalone: Chase
                npc.SetTransition(Transition.SawFollowerStandalone);
                npc.EnablePathCalculation();
                break;
            // Same exemption as in ChaseState: an NPC that is not Hard does not flee from a bot of
            // higher Difficulty.
            case Condition.TargetPlayerFollowerMore:
                // If my difficulty is not hard and the target is a harder bot, then I will not run from him!
                if (npc.Difficulty != Difficulty.Hard)
                {
                    if (npc.NearbyMagnet.currentLeader.IsBot)
                    {
                        Difficulty targetDifficulty = npc.NearbyMagnet.currentLeader.GetComponent<NPC>().Difficulty;
                        if (npc.Difficulty < targetDifficulty)
                        {
                            break;
                        }
                    }
                }

                // Target has more follower than its: Run away
                npc.SetTransition(Transition.SawFollowerEnemyStrong);
                npc.EnablePathCalculation();
                break;
        }
    }

    private void Patrol(NPC npc)
    {
        // Check if NPC is null
        if (npc == null)
        {
            npc.EnablePathCalculation();
        }
        else if (npc.NearbyMagnet == null)
        {
            // The NPC closest target is null
            npc.GetPath(null);
        }

        // Runs every call. When a target is present, no new path is requested here and the NPC
        // keeps following the current one.
        npc.GoTo(1.0f);
    }
}
