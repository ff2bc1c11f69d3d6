/*
 * Sensor data for one leader: DetectionSystem fills colliders and collidersHitAmount from a sphere
 * of detectionRadius, and MagnetSystem reads them.
 */
using UnityEngine;

namespace Follower
{
    public class DetectionComponent : MonoBehaviour
    {
        public Player currentLeader;

        public Collider[] colliders = new Collider[10];
        public int collidersHitAmount;
        public float detectionRadius;

        public bool isDetectionEnabled;
    }
}
