/*
 * Collects snowmen for the current player. Each update it takes the first active snowman within
 * the player's radius and counts it toward the Collect50SnowmanInClassic mission while that
 * mission is incomplete, showing a progress popup. It then hides the snowman and spawns an
 * explosion effect with a sound. The first updates only cache the mission set, the mission's data
 * and the GameController, one per update, so collection starts on the fourth update at the
 * earliest.
 */
using UnityEngine;
using Five;
using Unity.Entities;

namespace Follower
{
    public class SnowmanSystem : ComponentSystem
    {
        public struct Filter
        {
            public readonly int Length;
            public ComponentArray<SnowmanComponent> data;
        }

        [Inject]
        private Filter filter;

        GameController gameController;
        private MissionSet missionSet;
        private Mission.Data missionData;

        protected override void OnUpdate()
        {
            if (missionSet == null)
            {
                missionSet = MissionSet.Current;
                return;
            }

            if(missionData == null)
            {
                missionData = missionSet.GetData(Mission.Objective.Collect50SnowmanInClassic);
                return;
            }

            if (gameController == null)
            {
                gameController = SceneSingleton<GameController>.Instance;
                return;
            }

            for (int i = 0; i < filter.Length; i++)
            {
                // Collected snowmen are deactivated rather than destroyed, so the activeSelf check
                // keeps each one from counting twice.
                if (filter.data[i] != null && filter.data[i].gameObject.activeSelf)
                {
                    var snowman = filter.data[i];
                    var player = gameController.CurrentPlayer;

                    var sqrDistance = (snowman.transform.position - player.transform.position).sqrMagnitude;
                    // Squared lengths avoid a square root; with radius 3, snowmen nearer than 3
                    // units are taken.
                    if (sqrDistance < (player.CurrentRadius * player.CurrentRadius))
                    {
                        //Trigger Mission Here
                        if (!missionSet.IsCompleted(Mission.Objective.Collect50SnowmanInClassic))
                        {
                            MissionSet.Current.Increment(Mission.Objective.Collect50SnowmanInClassic, 1);
                            Singleton<AppController>.Instance.QueueCustomPopup(snowman.icon, "1 Snowman Collected <br> " + missionData.value + "/" + missionData.target);
                        }

                        snowman.gameObject.SetActive(false);

                        var go = SceneSingleton<Spawner>.Instance.Spawn("snowman_explode");
                        go.transform.SetParent(SceneSingleton<GameController>.Instance.transform);
                        go.transform.position = snowman.transform.position + (Vector3.up * 1.36f);
                        go.transform.localScale = Vector3.one;

                        Singleton<AudioManager>.Instance.Play(snowman.sfxExplode);

                        // At most one snowman is collected per update.
                        break;
                    }
                }
            }
        }
    }
}
