/*
 * Each frame, runs a sphere overlap around every entity with detection enabled and stores the hits
 * for MagnetSystem.
 */
using UnityEngine;
using Unity.Entities;

namespace Follower
{
    public class DetectionSystem : ComponentSystem
    {
        public struct Filter
        {
            public Transform transform;
            public DetectionComponent detectionData;
        }

        readonly int mask = LayerMask.GetMask("Movable", "OutsideScreen");

        protected override void OnUpdate()
        {
            var dt = Time.deltaTime;

            foreach (var e in GetEntities<Filter>())
            {
                // Disabled entities keep the count from their last query.
                if (!e.detectionData.isDetectionEnabled) continue;

                // The non-allocating query fills the preallocated array, so at most
                // colliders.Length hits (10 by default) are kept.
                e.detectionData.collidersHitAmount = Physics.OverlapSphereNonAlloc(e.transform.position, e.detectionData.detectionRadius, e.detectionData.colliders, mask);
            }
        }
    }
}
