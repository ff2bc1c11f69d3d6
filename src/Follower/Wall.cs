/*
 * Like the chair, a wall sleeps its physics off screen and wakes them on screen, but when visible
 * it picks its layer from isEnabled, so a disabled wall ignores player collision. It also stores
 * its starting local rotation and holds destroy timing values that other code reads and sets.
 */
using Five;
using UnityEngine;

namespace Follower
{
    public class Wall : MissionItem
    {
        [HideInInspector]
        public Vector3 startRotation;

        private float startTimeDestroy;
        private float counterDestroy;

        public float CounterDestroy
        {
            get { return counterDestroy; }
            set { counterDestroy = value; }
        }

        public float StartTimeDestroy
        {
            get { return startTimeDestroy; }
            set { startTimeDestroy = value; }
        }

        /// <summary>
        /// Defaults to 2 unless replaced through DelayDestroy.
        /// </summary>
        private float delayDestroy = 2;
        
        public float DelayDestroy
        {
            get { return delayDestroy; }
            set { delayDestroy = value; }
        }

        public Direction direction;

        public enum Direction
        {
            x,y,z
        }

        protected override void Start()
        {
            base.Start();
            // Captured at start, before physics can move the wall, so it holds the placed
            // rotation.
            startRotation = transform.localEulerAngles;
            // Forces the off-screen state at start, as Chair does.
            OnBecameInvisible();
        }

        void OnBecameVisible()
        {
            // The layer change is applied to all children as well, so their colliders follow the
            // same on-screen state; a tipped wall stays out of player collision.
            gameObject.SetLayerRecursively(LayerMask.NameToLayer(isEnabled ? "Default" : "IgnorePlayerCollision"));
            
            if (rb != null)
            {
                rb.useGravity = true;
                rb.isKinematic = false;
                rb.detectCollisions = true;
            }
        }
        void OnBecameInvisible()
        {
            // Off screen the isEnabled choice is ignored and every wall takes this layer.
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
