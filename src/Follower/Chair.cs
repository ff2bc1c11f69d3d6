/*
 * Puts a chair's physics to sleep while it is off screen and wakes it when it becomes visible
 * again, moving its layer and Rigidbody between a kinematic, collision-free state and full
 * physics.
 */
using Five;
using UnityEngine;

namespace Follower
{
    public class Chair : MissionItem
    {
        [HideInInspector]
        public float hitByPlayerTimer;

        public float hitByPlayerTimerTreshold = 3;

        protected override void Start()
        {
            base.Start();
            // Called directly so each chair starts asleep; after that Unity calls these callbacks
            // only when visibility changes.
            OnBecameInvisible();
        }

        void OnBecameVisible()
        {
            gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));

            if (rb != null)
            {
                rb.useGravity = true;
                rb.isKinematic = false;
                rb.detectCollisions = true;
            }
        }
        void OnBecameInvisible()
        {
            gameObject.SetLayerRecursively(LayerMask.NameToLayer("OutsideScreenEnvironment"));
            if (rb != null)
            {
                rb.useGravity = false;
                rb.isKinematic = true;
                rb.detectCollisions = false;
            }
        }
    }
}
