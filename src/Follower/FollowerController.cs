/*
 * Switches a follower between an on-screen state and an off-screen state as its renderer's
 * visibility changes. On screen, the whole root hierarchy goes to the Movable layer and idle
 * animation is on. Off screen, it goes to OutsideScreen with idle animation off.
 */
using UnityEngine;

using Five;

namespace Follower
{
    public class FollowerController : MonoBehaviour
    {
        public FollowerIdleAnimationComponent idleComponent;
        public Rigidbody rb;

        void Start()
        {
            idleComponent = GetComponentInParent<FollowerIdleAnimationComponent>();
            rb = GetComponentInParent<Rigidbody>();

            // Every follower starts in the off-screen state until Unity reports its renderer
            // visible.
            OnBecameInvisible();
        }

        void OnBecameVisible()
        {
            if (idleComponent != null)
            {
                idleComponent.systemEnabled = true;
            }

            transform.root.gameObject.SetLayerRecursively(LayerMask.NameToLayer("Movable"));
        }

        void OnBecameInvisible()
        {
            if (idleComponent != null)
            {
                idleComponent.systemEnabled = false;
            }

            transform.root.gameObject.SetLayerRecursively(LayerMask.NameToLayer("OutsideScreen"));
        }
    }
}
