namespace Follower
{
    /// <summary>
    /// What a bot's nearest target is, as worked out by ExtensionsFSM.GetCondition. Fewer, Same
    /// and More compare the target leader's level with the bot's own.
    /// </summary>
    public enum Condition
    {
        NoTarget,
        TargetFollowerStandalone,
        TargetFollowerSelf,
        TargetPlayerFollowerSame,
        TargetPlayerFollowerFewer,
        TargetPlayerFollowerMore,
        TargetPlayerFollowerNo,
        PlayerFollowerNo
    }
}
