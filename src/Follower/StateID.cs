namespace Follower
{
    /// <summary>
    /// The states of a bot's state machine. NullStateID is 0, the value of an unset state, and
    /// FSMState.GetOutputState returns it for a transition with no target.
    /// </summary>
    public enum StateID
    {
        NullStateID = 0,
        Patrol,
        Chase,
        Runaway
    }
}
