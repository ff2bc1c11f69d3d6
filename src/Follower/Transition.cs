namespace Follower
{
    /// <summary>
    /// The events that move a bot's state machine from one state to another. TransitionNull is
    /// ignored by FSMState and FSMSystem.
    /// </summary>
    public enum Transition
    {
        TransitionNull = 0,
        LostFollower,
        SawFollowerEnemyWeak,
        SawFollowerEnemyStrong,
        SawFollowerStandalone
    }
}
