/*
 * When the GameController finishes initializing, spawns totalSpawn snowmen if this controller's
 * event is in progress and the game is in Classic mode. Each snowman goes to a random point inside
 * a randomly picked spawn circle. Used circles are removed so no two snowmen share one, and each
 * spawned object is handed to GameController.
 */
using System.Collections.Generic;
using UnityEngine;
using Five;

namespace Follower
{
    public class EventSnowmanController : EventBase
    {
        int totalSpawn = 10;

        [System.Serializable]
        public struct SnowmanSpawnerPosition
        {
            public Vector3 center;
            public float radius;
        }

        public GameObject prefab;
        public List<SnowmanSpawnerPosition> snowmanSpawnpoint;

        private void Awake()
        {
            SceneSingleton<GameController>.Instance.OnInitialized.AddListener(Initialize);
        }

        public void Initialize()
        {
            isActive = EventController.IsEventActive(eventId);
            if (!isActive) return;

            if (SceneSingleton<GameController>.Instance.CurrentGameMode != GameController.GameMode.Classic) return;

            // A copy, so removing used circles leaves the serialized list intact.
            List<SnowmanSpawnerPosition> snowmansPosition = new List<SnowmanSpawnerPosition>(snowmanSpawnpoint);

            // Needs at least totalSpawn (10) circles; once the copy is empty, indexing it throws.
            for (int i = 0; i < totalSpawn; i++)
            {
                int randomIndex = Random.Range(0, snowmansPosition.Count);

                var go = GameObject.Instantiate(prefab);
                // The unit-circle sample becomes an XZ offset, so the snowman keeps the circle
                // centre's height.
                Vector2 randomCircle = Random.insideUnitCircle * snowmansPosition[randomIndex].radius;
                go.transform.position = snowmansPosition[randomIndex].center + new Vector3(randomCircle.x, 0, randomCircle.y);
                go.transform.rotation = Quaternion.identity;
                go.transform.localScale = Vector3.one * 0.5f;
                go.SetActive(true);

                //save this gameobject as lists 
                //give this instantiated object to gamecontroller
                SceneSingleton<GameController>.Instance.AddToInstantiatedList(go);

                //remove to prevent duplicate
                snowmansPosition.RemoveAt(randomIndex);
            }
        }
    }
}
