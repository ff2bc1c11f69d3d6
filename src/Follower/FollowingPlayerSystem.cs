/*
 * Arranges each leader's followers in rings around the leader and steers them toward their slots.
 * For each leader, every frame, it copies follower positions, velocities, seeds and collider
 * states, plus the ring targets, into temporary native arrays. It then runs a parallel job that
 * updates velocities and collider flags, waits for it, and writes the results back to each
 * follower's rigidbody or transform, also turning its first child to face the leader's direction.
 * Nothing is kept between passes: the arrays are created and disposed inside each leader's pass.
 */
using Unity.Entities;
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Mathematics;
using Five;

namespace Follower
{
    public class FollowingPlayerSystem : ComponentSystem
    {
        public struct Filter
        {
            public readonly int Length;
            public ComponentArray<FollowingPlayerComponent> data;
        }

        [Inject]
        private Filter filter;

        /// <summary>
        /// Works on the XZ plane, with x and z stored as a float2. Each index reads and writes only
        /// its own slots, so Execute can run in parallel. The pull toward the target grows with
        /// distance, so stragglers catch up faster.
        /// </summary>
        private struct CalculateJob : IJobParallelFor
        {
            [ReadOnly]
            public NativeArray<float2> followersPosition;

            [ReadOnly]
            public NativeArray<float2> targetsPosition;

            [ReadOnly]
            public NativeArray<float> followersSeed;

            [ReadOnly]
            public float followerBaseSpeed;

            [ReadOnly]
            public float maxDistanceBetweenPlayerAndFollower;

            public NativeArray<int> isColliderEnabled;

            public NativeArray<float2> followersVelocity;

            public void Execute(int i)
            {
                var offsetDirection = targetsPosition[i] - followersPosition[i];

                var magnitudeForOffset = math.length(offsetDirection);

                // Half the distance serves as both the pull strength and the collider test: with
                // the limit of 3, a follower 6 or more units from its target loses its collider.
                magnitudeForOffset *= 0.5f;

                if (magnitudeForOffset >= maxDistanceBetweenPlayerAndFollower) 
                {
                    isColliderEnabled[i] = 0; //false
                }
                else
                {
                    isColliderEnabled[i] = 1; //true
                }

                // Under 0.05, that is within 0.1 units of the target, the pull drops to zero and
                // friction alone slows the follower.
                if (magnitudeForOffset < 0.05f)
                {
                    magnitudeForOffset = 0f;
                }

                var speed = followersSeed[i] * followerBaseSpeed;

                var dir = math.normalize(offsetDirection) * magnitudeForOffset;

                // Example: distance 4, seed 1 and base speed 2 give pull 2 and speed 2, adding 4
                // along the direction; friction then leaves 3.2.
                followersVelocity[i] += new float2(dir.x * speed, dir.y * speed);

                // Applied once per frame, independent of frame time.
                followersVelocity[i] *= 0.8f; //friction
            }
        }

        NativeArray<float2> followersVelocity;
        NativeArray<float2> followersPosition;
        NativeArray<float> followersSeed;
        NativeArray<float2> targetsPosition;
        NativeArray<int> isColliderEnabled;

        CalculateJob calculateJob;
        JobHandle jobHandle;

        readonly float maxDistanceBetweenPlayerAndFollower = 3f;

        protected override void OnUpdate()
        {
            for (int i = 0; i < filter.Length; i++)
            {
                var followersCount = filter.data[i].player.FollowersList.Count;
                // Leaders without followers allocate nothing.
                if (followersCount <= 0) continue;

                // TempJob arrays, which a scheduled job may use, are allocated per leader each
                // frame and disposed at the end of the same iteration.
                followersPosition = new NativeArray<float2>(followersCount, Allocator.TempJob);
                followersVelocity = new NativeArray<float2>(followersCount, Allocator.TempJob);
                targetsPosition = new NativeArray<float2>(followersCount, Allocator.TempJob);
                followersSeed = new NativeArray<float>(followersCount, Allocator.TempJob);
                isColliderEnabled = new NativeArray<int>(followersCount, Allocator.TempJob);

                // Ring layout: the first ring has 11 slots at radius 0.7, and each full ring adds
                // 0.4 to the radius and 8 slots, giving 11, 19, 27 and so on. For example, the
                // 12th follower starts the second ring at radius 1.1.
                float angle = 0;
                float numPerRing = 11;
                int count = 0;
                var angleStep = 2 * Mathf.PI / numPerRing;

                float radius = 0.7f;

                //assign target and data to array first
                for (int j = 0; j < filter.data[i].player.FollowersList.Count; j++)
                {
                    // Jitter of up to 0.1 per axis is redrawn every frame, so targets keep
                    // shifting slightly.
                    float jitterX = UnityEngine.Random.Range(-0.1f, 0.1f);
                    float jitterZ = UnityEngine.Random.Range(-0.1f, 0.1f);

                    // Sin drives x and Cos drives z, so angle 0 places the slot straight along +Z
                    // from the leader.
                    targetsPosition[j] = new float2(filter.data[i].player.transform.position.x + Mathf.Sin(angle) * radius + jitterX, filter.data[i].player.transform.position.z + Mathf.Cos(angle) * radius + jitterZ);
                    
                    var follower = filter.data[i].player.FollowersList[j];
                    
                    followersPosition[j] = new float2(follower.transform.position.x, follower.transform.position.z);
                    followersVelocity[j] = new float2(follower.rb.velocity.x, follower.rb.velocity.z);
                    followersSeed[j] = follower.seed;
                    isColliderEnabled[j] = follower.col.enabled ? 1 : 0;

                    angle += angleStep;
                    count++;

                    if (count >= numPerRing)
                    {
                        radius += 0.4f;
                        count = 0;
                        numPerRing += 8;
                        angleStep = 2 * Mathf.PI / numPerRing;
                    }
                }
                
                calculateJob = new CalculateJob()
                {
                    followersPosition = followersPosition,
                    targetsPosition = targetsPosition,
                    followersSeed = followersSeed,
                    followersVelocity = followersVelocity,
                    followerBaseSpeed = SceneSingleton<GameController>.Instance.FollowerBaseSpeed,
                    isColliderEnabled = isColliderEnabled,
                    maxDistanceBetweenPlayerAndFollower = maxDistanceBetweenPlayerAndFollower,
                };

                // Runs in batches of 64. Complete blocks right away so the results can be read and
                // the arrays disposed within this pass.
                jobHandle = calculateJob.Schedule(followersCount, 64);
                jobHandle.Complete();

                //do calculation of translate as well here
                if(GameController.gameMode != GameController.GameMode.Stay)
                {
                    for (int k = 0; k < filter.data[i].player.FollowersList.Count; k++)
                    {
                        var follower = filter.data[i].player.FollowersList[k];

                        // Kinematic followers are moved by Translate, which uses the follower's
                        // local axes by default. Others get the velocity directly, with y forced
                        // to 0.
                        if (follower.rb.isKinematic)
                        {
                            var translation = new Vector3(calculateJob.followersVelocity[k].x, 0f, calculateJob.followersVelocity[k].y) * Time.deltaTime;
                            follower.transform.Translate(translation);
                        }
                        else
                        {
                            follower.rb.velocity = new Vector3(calculateJob.followersVelocity[k].x, 0f, calculateJob.followersVelocity[k].y);
                        }

                        follower.col.enabled = calculateJob.isColliderEnabled[k] == 1 ? true : false;

                        var lookTransform = follower.transform.GetChild(0);

                        // A zero direction is skipped because LookRotation needs a non-zero
                        // forward.
                        if (lookTransform != null && filter.data[i].player.CurrentDirection != Vector3.zero)
                        {
                            var targetRotation = Quaternion.LookRotation(filter.data[i].player.CurrentDirection, Vector3.up);

                            // Only yaw follows the leader's direction; the child's x and z tilt
                            // are kept.
                            lookTransform.rotation = Quaternion.Euler(lookTransform.eulerAngles.x, targetRotation.eulerAngles.y, lookTransform.eulerAngles.z);
                        }
                    }
                }

                followersPosition.Dispose();
                followersVelocity.Dispose();
                followersSeed.Dispose();
                targetsPosition.Dispose();
                isColliderEnabled.Dispose();
            }
        }
    }
}
