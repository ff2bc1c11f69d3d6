/*
 * Moves followers between leaders. For each detector it walks the colliders DetectionSystem found
 * and claims each follower its leader may take. A follower with no leader qualifies, as does one
 * with a leader in Stay mode or when the detector's leader has a higher CurrentLevel. A claim
 * spawns a heart or broken-heart marker, moves the follower between the leaders' lists, eliminates
 * an old leader left with none, updates missions and kill counts, and launches the follower toward
 * its new leader with physics enabled.
 */
using UnityEngine;
using Unity.Entities;
using Five;

namespace Follower
{
    public class MagnetSystem : ComponentSystem
    {
        public struct Filter
        {
            public readonly int Length;
            public ComponentArray<DetectionComponent> detectionData;
            public ComponentArray<Transform> transform;
        }

        [Inject]
        private Filter filter;
        int lastIndex = 0;
        readonly float disableTimerNonLeader = 0.1f;
        readonly float disableTimerLeader = 0.25f;
        /// <summary>
        /// Speed of the push toward the new leader given at the end of a transfer.
        /// </summary>
        readonly float followerBaseSpeed = 1f;
        readonly float detectionStep = 125;

        bool isDone = true;

        protected override void OnUpdate()
        {
            // Detectors run in filter order. Outside Stay mode, a follower taken by one detector
            // can be taken again later in the same update by a detector whose leader has a higher
            // level.
            for (int i = 0; i < filter.Length; i++)
            {
                if (filter.detectionData[i] == null) continue;

                var detection = filter.detectionData[i];

                    // Only the first collidersHitAmount slots come from the latest query; later
                    // slots may still hold colliders from earlier frames.
                    var hitAmount = filter.detectionData[i].collidersHitAmount;
                    for (int j = 0; j < hitAmount; j++)
                    {
                        var foundCollider = detection.colliders[j];

                        // A destroyed collider compares equal to null in Unity, so the scan ends
                        // at the first one.
                        if (foundCollider == null) break;

                        var follower = foundCollider.GetComponent<FollowerComponent>();

                        if (follower != null)
                        {
                            bool followerHasLeader = follower.currentLeader != null;

                            bool isMagnetizable = false;

                            if (followerHasLeader)
                            {
                                if (GameController.gameMode == GameController.GameMode.Stay)
                                {
                                    isMagnetizable = true;
                                }
                                else if(detection.currentLeader.CurrentLevel > follower.currentLeader.CurrentLevel)
                                {
                                    isMagnetizable = true;
                                }
                            }
                            else
                            {
                                isMagnetizable = true;
                            }

                            // Excluding the follower's own leader stops a leader from re-adding
                            // followers it already has.
                            if (isMagnetizable && follower.currentLeader != detection.currentLeader)
                            {
                                GameObject heart = null;
                                // A non-bot leader taking a free or bot-owned follower gets a
                                // heart, and a bot taking from a non-bot leaves a broken heart.
                                // Non-bot-to-non-bot claims, and bot claims of free or bot-owned
                                // followers, show no marker.
                                if (follower.currentLeader == null || follower.currentLeader.IsBot)
                                {
                                    if (!filter.detectionData[i].currentLeader.IsBot)
                                    {
                                        heart = SceneSingleton<Spawner>.Instance.Spawn("heart");
                                    }
                                }

                                if (filter.detectionData[i].currentLeader.IsBot && follower.currentLeader != null && !follower.currentLeader.IsBot)
                                {
                                    heart = SceneSingleton<Spawner>.Instance.Spawn("broken_heart");
                                }

                                if (heart != null)
                                {
                                    heart.transform.SetParent(follower.transform);
                                    // Parented to the follower so the marker rides 1.5 units above
                                    // it.
                                    heart.transform.localPosition = Vector3.up * 1.5f;
                                }

                                // follower.currentLeader still names the old leader until it is
                                // reassigned below, so the removal, kill check and mission calls
                                // that follow act on the old leader.
                                detection.currentLeader.AddFollower(follower);

                                if (followerHasLeader)
                                {
                                    if (!filter.detectionData[i].currentLeader.IsBot)
                                    {
                                        SceneSingleton<MissionManager>.Instance.PlayerGetFollowerFromOtherPlayer();
                                    }

                                    follower.currentLeader.RemoveFollower(follower);
                                    GameFlowController flow = SceneSingleton<GameController>.Instance.GetFlow;
                                    // An active old leader left with no followers is eliminated,
                                    // with its killedBy set to the new leader's name first.
                                    if (follower.currentLeader.gameObject.activeSelf && follower.currentLeader.FollowersCount <= 0)
                                    {
                                        follower.currentLeader.killedBy = filter.detectionData[i].currentLeader.PlayerName;

                                        filter.detectionData[i].currentLeader.KillPlayer(follower.currentLeader);

                                        follower.currentLeader.KillPlayer();

                                        if (filter.detectionData[i] != null)
                                        {
                                            filter.detectionData[i].currentLeader.killCount++;

                                            if (!filter.detectionData[i].currentLeader.IsBot)
                                            {
                                                var playerName = follower.currentLeader.PlayerName;
                                                var kills = filter.detectionData[i].currentLeader.killCount;

                                                // Kill missions, the holiday event and the kill
                                                // announcement run only for non-bot killers in
                                                // Classic mode, where the flow is used as a
                                                // ClassicFlowController.
                                                if (GameController.gameMode == GameController.GameMode.Classic)
                                                {
                                                    SceneSingleton<MissionManager>.Instance.PlayerKill();
                                                    if(Five.Singleton<HolidayEventController>.Instance != null && Five.Singleton<HolidayEventController>.Instance.IsActive)
                                                    {
                                                        Five.Singleton<HolidayEventController>.Instance.MissionKill(kills);
                                                    }
                                                    ((ClassicFlowController)flow).AnnounceKill(kills, playerName);
                                                }
                                            }
                                        }
                                    }
                                }

                                if (filter.detectionData[i] != null)
                                {
                                    // Launches the follower toward the new leader at
                                    // followerBaseSpeed (1); the direction includes any height
                                    // difference.
                                    follower.rb.velocity = (detection.currentLeader.transform.position - follower.transform.position).normalized * followerBaseSpeed;
                                }
                                // With physics on, FollowingPlayerSystem drives this follower
                                // through rb.velocity instead of Translate.
                                follower.rb.isKinematic = false;
                                follower.col.isTrigger = false;

                                if (filter.detectionData[i] != null)
                                {
                                    // Assigned last, after every old-leader step above has used
                                    // the previous value.
                                    follower.currentLeader = filter.detectionData[i].currentLeader;

                                    if (!filter.detectionData[i].currentLeader.IsBot)
                                    { 
                                        SceneSingleton<MissionManager>.Instance.PlayerGetFollower();
                                    }
                                }

                                if (filter.detectionData[i] != null && filter.detectionData[i].currentLeader.IsBot == false)
                                {
                                    Five.Singleton<Albeza.AlbezaController>.Instance.TriggerTaptic(2f);
                                }
                            }
                        }
                    }

            }
        }
    }
}
