/*
 * Moves a Rigidbody along a NavMesh path one corner at a time at a speed of 5, and destroys the
 * object after it reaches the last corner. Initialize must be called first because it creates the
 * path and the Rigidbody reference. Update calls GoTo only while pathIndex is positive.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Follower
{
    public class Wanderer : MonoBehaviour
    {
        private NavMeshPath path;
        private int pathIndex;

        private Rigidbody rb;

        public GameObject[] clothMeshes;

        public void Initialize(Vector3 targetPosition)
        {
            path = new NavMeshPath();
            rb = GetComponent<Rigidbody>();

            pathIndex = -1;
            NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
            // Starting at 1 skips corner 0, which CalculatePath sets to the start position.
            pathIndex = 1;
        }

        private void Update()
        {
            if (pathIndex > 0)
            {
                GoTo(1.0f);
            }
        }

        public void GoTo(float magnitudeTreshold)
        {
            Vector3 targetDirection = Vector3.zero;

            // If the path could not be calculated, corners is empty and the object does not move.
            if (path.corners.Length > 0 && pathIndex < path.corners.Length)
            {
                float magnitude = (path.corners[pathIndex] - transform.position).sqrMagnitude;

                //Check if the player is close to the current waypoint
                if (magnitude < magnitudeTreshold * magnitudeTreshold)
                {
                    pathIndex++;

                    if (pathIndex >= path.corners.Length)
                    {
                        // Setting the index to 0 stops Update from calling GoTo during the frames
                        // before Destroy takes effect.
                        pathIndex = 0;

                        // Delete object
                        Destroy(gameObject);
                    }
                }

                if (pathIndex < path.corners.Length)
                {
                    targetDirection = (path.corners[pathIndex] - transform.position).normalized;
                    rb.velocity = targetDirection * 5.0f;
                }
            }
        }
    }
}
