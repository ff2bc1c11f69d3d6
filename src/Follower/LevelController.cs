using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Five;

namespace Follower
{
    /// <summary>
    /// The spawn areas of one map scene: circles for players and chests, and rectangles for
    /// followers. The scene sets the lists; InitializeLevel shares a match's followers out over
    /// the follower areas.
    /// </summary>
    public class LevelController : SceneSingleton<LevelController>
    {
        [Serializable]
        public class PlayerSpawnerPosition
        {
            public Vector3 center;
            public float radius;
        }

        /// <summary>
        /// A width × height rectangle on XZ around center. It is a struct, so a copy taken from a
        /// list must be written back for a count change to stay.
        /// </summary>
        [Serializable]
        public struct FollowersSpawnerPosition
        {
            public Vector3 center;
            public float width;
            public float height;
            public int currentFollowersCount;
            public int maxFollowersCount;

            /// <summary>
            /// The spawn point whose FinalPercentage weighs this area's share of followers.
            /// </summary>
            public FollowerSpawnpoint spawnpoint;
        }

        [Serializable]
        public class ChestSpawnerPosition
        {
            public Vector3 center;
            public float radius;
        }

        public List<PlayerSpawnerPosition> playersSpawnerPosition = new List<PlayerSpawnerPosition>();
        public List<FollowersSpawnerPosition> followersSpawnerPosition = new List<FollowersSpawnerPosition>();
        public List<ChestSpawnerPosition> chestsSpawnerPosition = new List<ChestSpawnerPosition>();

        /// <summary>
        /// Empties every follower area and gives each a maximum in proportion to its spawn point's
        /// FinalPercentage. The maxima add up to totalFollowers: each area gets the whole part of
        /// its share, and the followers left over go one each to the areas with the largest
        /// fractions. With no weight at all, the areas share equally.
        /// </summary>
        public void InitializeLevel(int totalFollowers)
        {
            int count = followersSpawnerPosition.Count;
            if (count == 0)
            {
                return;
            }

            int[] weights = new int[count];
            int totalWeight = 0;
            for (int i = 0; i < count; i++)
            {
                weights[i] = GetPercentage(followersSpawnerPosition[i]);
                totalWeight += weights[i];
            }

            if (totalWeight <= 0)
            {
                for (int i = 0; i < count; i++)
                {
                    weights[i] = 1;
                }
                totalWeight = count;
            }

            int[] shares = new int[count];
            long[] remainders = new long[count];
            int given = 0;
            for (int i = 0; i < count; i++)
            {
                long scaled = (long)totalFollowers * weights[i];
                shares[i] = (int)(scaled / totalWeight);
                remainders[i] = scaled % totalWeight;
                given += shares[i];
            }

            // Largest fractions first; ties go to the earlier area.
            int[] order = Enumerable.Range(0, count).OrderByDescending(i => remainders[i]).ToArray();
            for (int i = 0; given < totalFollowers; i = (i + 1) % count)
            {
                shares[order[i]]++;
                given++;
            }

            for (int i = 0; i < count; i++)
            {
                FollowersSpawnerPosition position = followersSpawnerPosition[i];
                position.currentFollowersCount = 0;
                position.maxFollowersCount = shares[i];
                followersSpawnerPosition[i] = position;
            }
        }

        /// <summary>
        /// A copy of the follower areas, largest FinalPercentage first; equal ones keep the
        /// scene's order.
        /// </summary>
        public List<FollowersSpawnerPosition> GetFollowersSpawnerPositionSortedPercentage()
        {
            return followersSpawnerPosition.OrderByDescending(GetPercentage).ToList();
        }

        /// <summary>
        /// The point to head for when going from toward wanted: wanted itself when the NavMesh
        /// reaches it, else the nearest reachable end of the path, else from.
        /// </summary>
        public Vector3 AvailablePath(Vector3 wanted, Vector3 from)
        {
            NavMeshPath path = new NavMeshPath();
            NavMesh.CalculatePath(from, wanted, NavMesh.AllAreas, path);

            if (path.status == NavMeshPathStatus.PathComplete)
            {
                return wanted;
            }

            if (path.corners.Length > 0)
            {
                return path.corners[path.corners.Length - 1];
            }

            return from;
        }

        static int GetPercentage(FollowersSpawnerPosition position)
        {
            return position.spawnpoint == null ? 0 : position.spawnpoint.FinalPercentage;
        }
    }
}
