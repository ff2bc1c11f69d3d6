namespace Follower
{
    /// <summary>
    /// How hard a bot plays. Null is the human's value. The states compare difficulties by this
    /// order, so Easy must stay below Normal and Normal below Hard.
    /// </summary>
    public enum Difficulty
    {
        Null,
        Easy,
        Normal,
        Hard
    }
}
