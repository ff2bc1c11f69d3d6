using Unity.Entities;

namespace Follower
{
    /// <summary>
    /// Has no per-frame work.
    /// </summary>
    public class FollowingSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
        }
    }
}
