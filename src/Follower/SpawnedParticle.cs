/*
 * Returns a spawned object to the Spawner after it has been active for duration seconds, 5 by
 * default. OnEnable resets the timer, so each reuse gets the full duration.
 */
using Five;
using UnityEngine;

namespace Follower
{
    public class SpawnedParticle : MonoBehaviour
    {
        private float timer;
        public float duration = 5;

        void OnEnable()
        {
            timer = 0;
        }

        void Update()
        {
            if (this.gameObject.activeInHierarchy)
            {
                timer += Time.deltaTime;

                if (timer >= duration)
                {
                    SceneSingleton<Spawner>.Instance.UnSpawn(this.gameObject);
                }
            }
        }
    }
}
