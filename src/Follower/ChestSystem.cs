/*
 * Checks each frame whether the current player is within its radius of any chest. On the first
 * such chest it fires the chest's event, spawns an explosion effect above it, plays its sound and
 * queues a popup. The GameController is cached on the first update, which does nothing else.
 */
using UnityEngine;
using Five;
using Unity.Entities;

namespace Follower
{
    public class ChestSystem : ComponentSystem
    {
        public struct Filter
        {
            public readonly int Length;
            public ComponentArray<ChestComponent> data;
        }

        [Inject]
        private Filter filter;

        GameController gameController;

        protected override void OnUpdate()
        {
            // Caching returns at once, so chest checks begin on the following update.
            if(gameController == null)
            {
                gameController = SceneSingleton<GameController>.Instance;
                return;
            }

            for (int i = 0; i < filter.Length; i++)
            {
                if (filter.data[i] != null)
                {
                    var chest = filter.data[i];
                    var player = gameController.CurrentPlayer;

                    var sqrDistance = (chest.transform.position - player.transform.position).sqrMagnitude;
                    // Comparing squared lengths avoids a square root: with radius 2, a chest
                    // counts when its squared distance is under 4, so closer than 2 units.
                    if(sqrDistance < (player.CurrentRadius * player.CurrentRadius))
                    {
                        chest.OnCollideWithPlayerEvent?.Invoke();

                        var go = SceneSingleton<Spawner>.Instance.Spawn("chest_explode");
                        go.transform.SetParent(SceneSingleton<GameController>.Instance.transform);
                        go.transform.position = chest.transform.position + (Vector3.up * 1.36f);
                        go.transform.localScale = Vector3.one;

                        Five.Singleton<AudioManager>.Instance.Play(chest.sfxExplode);
                        Five.Singleton<AppController>.Instance.QueueCustomPopup(chest.icon, "GIFT BOX FOUND!");
                        // At most one chest is handled per update.
                        break;
                    }
                }
            }
        }
    }
}
