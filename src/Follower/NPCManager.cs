/*
 * Tracks the NPCs registered in the scene and, once only, gives each a spawn target and starts it
 * moving. AddNPC collects them, and Setup, guarded by doneSetup so later calls do nothing, sets
 * each NPC's TargetSpawnPosition from the level controller's spawner positions before calling
 * InitialStart, which depends on that target.
 */
using Five;
using System.Collections.Generic;
using UnityEngine;

namespace Follower
{
    public class NPCManager : SceneSingleton<NPCManager>
    {
        private List<NPC> npcs;
        /// <summary>
        /// Spawner indices into the unsorted position list, one per NPC in registration order; NPCs
        /// past its end get a random point.
        /// </summary>
        public int[] npcTargets;

        private bool doneSetup;

        public void Initialize()
        {
            npcs = new List<NPC>();
        }

        public void AddNPC(NPC npc)
        {
            // Creates the list on demand so a registration made while it is null is still kept.
            if (npcs == null)
            {
                Initialize();
            }
            npcs.Add(npc);
        }

        protected override void Awake()
        {
            base.Awake();

            Initialize();            
        }

        public void Setup()
        {
            if (doneSetup)
            {
                return;
            }
            List<LevelController.FollowersSpawnerPosition> positions = LevelController.Instance.followersSpawnerPosition;
            List<LevelController.FollowersSpawnerPosition> positionsSortedByPercentage = LevelController.Instance.GetFollowersSpawnerPositionSortedPercentage();
            for (int j = 0; j < npcs.Count; j++)
            {


                NPC npc = npcs[j];
                if (npc != null)
                {
                    // Uses a random start point from the percentage-sorted list when npcTargets has
                    // no entry for the NPC's index, otherwise the NPC's own entry. Easy
                    // picks from the upper four-fifths of the sorted list, Normal from the upper
                    // nine-tenths, and other levels from the first tenth.
                    if (npcTargets.Length <= j)
                    {
                        int maxPositionCount = positions.Count;
                        // Example with 50 positions: the default range gives 0 to 4, Easy 10 to 49
                        // and Normal 5 to 49, since Range with ints excludes its upper bound.
                        int targetIndex = Random.Range(0, maxPositionCount / 10);
                        switch (npc.Difficulty)
                        {
                            case Difficulty.Easy:
                                targetIndex = Random.Range(maxPositionCount / 5, maxPositionCount);
                                break;
                            case Difficulty.Normal:
                                targetIndex = Random.Range(maxPositionCount / 10, maxPositionCount);
                                break;
                        }
                        npc.TargetSpawnPosition = positionsSortedByPercentage[targetIndex].center;

                    } else
                    {
                        npc.TargetSpawnPosition = positions[npcTargets[j]].center;
                    }
                    
                    // Runs only after the target is set, because InitialStart computes the path to
                    // it.
                    npc.InitialStart();
                }
            }
            doneSetup = true;
            
        }

        void Update()
        {
        }
    }
}
