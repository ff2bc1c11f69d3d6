/*
 * Per-follower state: MagnetSystem sets currentLeader, and FollowingPlayerSystem reads rb, col and
 * seed, which scales speed.
 */
using UnityEngine;

namespace Follower
{
    public class FollowerComponent : MonoBehaviour
    {
        public Player currentLeader;

        public Rigidbody rb;
        public Collider col;
        public float colliderSize = 0.4f;

        public float seed;

        [HideInInspector]
        public bool isColliderSizeInitialized;
    }
}
