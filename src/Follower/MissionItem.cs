/*
 * Shared base for mission-related scene objects, holding the enabled flag, the hit-by-player
 * state, the player who hit it and the Rigidbody that subclasses toggle.
 */
using UnityEngine;

namespace Follower
{
    public class MissionItem : MonoBehaviour
    {
        protected bool enabledItem;
        public Rigidbody rb;

        [HideInInspector] public bool hitByPlayer;

        public float hitByPlayerDistanceTresholdPercentage;

        [HideInInspector] public Player player;

        public bool isEnabled
        {
            get => enabledItem;
            set => enabledItem = value;
        }

        public bool isHitByPlayer
        {
            get => hitByPlayer;
        }

        protected virtual void Start()
        {
            // Subclasses call base.Start() first because they use rb right after.
            enabledItem = true;
            rb = GetComponent<Rigidbody>();
        }
    }
}
