/*
 * Watches how far each wall has tipped from its start rotation about one axis. A wall tilted past
 * 45 degrees stops colliding with the player. Once it has stayed tilted for more than 2 seconds it
 * is recorded as destroyed, crediting a mission if the player hit it; returning upright restores
 * collision and resets the count. Each update ends by deactivating the recorded walls, and the
 * first two updates only cache the GameController and MissionManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Entities;

namespace Follower
{
    public class WallSystem : ComponentSystem
    {
        public struct Filter
        {
            public readonly int Length;
            public ComponentArray<Wall> data;
        }

        [Inject]
        private Filter filter;
        /// <summary>
        /// Degrees of tilt allowed either side of the start rotation.
        /// </summary>
        readonly float angleTreshold = 45f;
        /// <summary>
        /// Seconds a wall must stay past the threshold, without a break, before it is destroyed.
        /// </summary>
        readonly float durationDestroy = 2f;

        /// <summary>
        /// Created on the first destruction. Entries remain, and each update deactivates any that
        /// are still active.
        /// </summary>
        List<GameObject> destroyedObjects;
        GameController gameController;
        MissionManager missionManager;

        protected override void OnUpdate()
        {
            if (gameController == null)
            {
                gameController = Five.SceneSingleton<GameController>.Instance;
                return;
            }

            if(missionManager == null)
            {
                missionManager = Five.SceneSingleton<MissionManager>.Instance;
                return;
            }

            float dt = Time.deltaTime;

            for (int i = 0; i < filter.Length; i++)
            {
                if (filter.data[i] != null)
                {
                    var wall = filter.data[i];

                    var player = gameController.CurrentPlayer;
                    float startAngle = 0f;

                    // Only the axis named by wall.direction is measured; tilt about the other axes
                    // is ignored.
                    switch (wall.direction)
                    {
                        case Wall.Direction.x:
                            startAngle = wall.startRotation.x;
                            CheckAngle(wall.transform.localEulerAngles.x, startAngle, wall, wall.transform.gameObject, dt);
                            break;
                        case Wall.Direction.y:
                            startAngle = wall.startRotation.y;
                            CheckAngle(wall.transform.localEulerAngles.y, startAngle, wall, wall.transform.gameObject, dt);
                            break;
                        case Wall.Direction.z:
                            startAngle = wall.startRotation.z;
                            CheckAngle(wall.transform.localEulerAngles.z, startAngle, wall, wall.transform.gameObject, dt);
                            break;
                    }

                    if (wall.isEnabled == false) continue;
                }
            }

            if (destroyedObjects != null)
            {
                // Walls recorded during this update are deactivated before it ends.
                foreach (var w in destroyedObjects)
                {
                    if (w == null) continue;

                    if (w.activeSelf)
                    {
                        w.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the angle relative to the start angle and wraps it to about -180 to 180: for
        /// example 350 minus 0 gives -10, and 5 minus 350 gives 15, both within 45, so the wall
        /// counts as upright.
        /// </summary>
        private void CheckAngle(float angle, float angleInitial, Wall wallData, GameObject wallObject, float dt)
        {
            // localEulerAngles lies in 0 to 360, so the difference falls between -360 and 360 and
            // one correction in each direction is enough to wrap it.
            angle -= angleInitial;
            angle = angle > 180f ? angle - 360f : angle;
            angle = angle < -180f ? angle + 360f : angle;

            // Example: a wall 60 degrees past its start exceeds 45, loses player collision and,
            // after more than 2 seconds at that tilt, is annihilated.
            if (angle < -angleTreshold || angle > angleTreshold)
            {
                // The isEnabled checks make the layer switch happen only on a change, not every
                // frame.
                if (wallData.isEnabled) DisablePlayerCollision(wallData);
                wallData.CounterDestroy += dt;

                if (wallData.CounterDestroy > durationDestroy)
                {
                    Annihilate(wallObject);
                }
            }
            else
            {
                if (!wallData.isEnabled) EnablePlayerCollision(wallData);
                // Resetting here means the 2 seconds must be continuous.
                if(wallData.CounterDestroy > 0f) wallData.CounterDestroy = 0f;
            }
        }

        private void Annihilate(GameObject wallObject)
        {
            if (destroyedObjects == null)
            {
                destroyedObjects = new List<GameObject>();
            }

            // The mission counts only a wall that is still active and was hit by the player.
            if (wallObject.activeSelf)
            {
                var wall = wallObject.GetComponent<Wall>();
                if (wall != null && wall.isHitByPlayer == true)
                {
                    missionManager.PlayerDestroyWall();
                    wall.isEnabled = false;
                }
            }

            // Recorded even when not credited, so every annihilated wall is later deactivated.
            destroyedObjects.Add(wallObject);
        }

        private void DisablePlayerCollision(Wall wall)
        {
            wall.isEnabled = false;
            wall.gameObject.layer = LayerMask.NameToLayer("IgnorePlayerCollision");
        }

        /// <summary>
        /// Restores collision with the player by returning the wall to the Default layer.
        /// </summary>
        public void EnablePlayerCollision(Wall wall)
        {
            wall.isEnabled = true;
            wall.gameObject.layer = LayerMask.NameToLayer("Default");
        }
    }
}
