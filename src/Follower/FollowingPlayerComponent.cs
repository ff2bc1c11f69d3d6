/*
 * Marks a Player whose followers FollowingPlayerSystem steers each frame.
 */
using UnityEngine;

namespace Follower
{
    public class FollowingPlayerComponent : MonoBehaviour
    {
        public Player player;
    }
}
