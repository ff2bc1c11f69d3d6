/*
 * Switches a parent object's physics on when this renderer becomes visible to any camera and off
 * when it leaves view, moving the parent hierarchy between the Default and
 * OutsideScreenEnvironment layers. Initialize must set parent before either callback runs; rb may
 * be null.
 */
using Five;
using UnityEngine;

namespace Follower
{
    [RequireComponent(typeof(MeshRenderer))]
    public class PhysicsHandlerChild : MonoBehaviour
    {
        public GameObject parent;
        public Rigidbody rb;

        public void Initialize(GameObject parent, Rigidbody rigidbody)
        {
            this.parent = parent;
            this.rb = rigidbody;
        }

        void OnBecameVisible()
        {
            parent.SetLayerRecursively(LayerMask.NameToLayer("Default"));

            if (rb != null)
            {
                rb.useGravity = true;
                rb.isKinematic = false;
                rb.detectCollisions = true;
            }
        }

        void OnBecameInvisible()
        {
            parent.SetLayerRecursively(LayerMask.NameToLayer("OutsideScreenEnvironment"));

            if (rb != null)
            {
                rb.useGravity = false;
                // Kinematic with collisions off, so the body stays put while out of view.
                rb.isKinematic = true;
                rb.detectCollisions = false;
            }
        }

    }
}
