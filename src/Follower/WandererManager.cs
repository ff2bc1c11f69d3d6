/*
 * Spawns wandering characters on a random timer, drawing each interval between minDelaySpawn and
 * maxDelaySpawn. Each wanderer appears at a random spawner and gets a random cloth and face from
 * the cosmetics lists loaded in Start. It is then sent 41.5 units forward or back, depending on
 * which way the spawner faces. Start must run before Update spawns, so that both lists are filled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Follower
{
    public class WandererManager : MonoBehaviour
    {
        public GameObject[] spawners;

        public float minOffsetSpawnPosition = 0.1f;
        public float maxOffsetSpawnPosition = 1.0f;

        private float counterSpawn;
        private float delaySpawn;
        public float minDelaySpawn;
        public float maxDelaySpawn;

        public GameObject wandererPrefab;
        public GameObject wandererContainer;

        private List<CosmeticsItem> allCosmetics;
        private List<FaceItems> allFaces;

        void Start()
        {
            allCosmetics = Cosmetics.GetAllCosmetics();
            allFaces = Cosmetics.GetAllFaces();

            delaySpawn = Random.Range(minDelaySpawn, maxDelaySpawn);
        }

        void Update()
        {
            // The frame that spawns adds no deltaTime, and any time beyond the delay is dropped,
            // so each real interval runs slightly longer than its drawn delay.
            if (counterSpawn > delaySpawn)
            {
                counterSpawn = 0;
                delaySpawn = Random.Range(minDelaySpawn, maxDelaySpawn);

                SpawnWanderer();
            }
            else
            {
                counterSpawn += Time.deltaTime;
            }
        }

        private void SpawnWanderer()
        {
            // Pick random spawn position
            int spawnerIndex = Random.Range(0, spawners.Length);
            int targetIndex = (spawnerIndex + spawners.Length / 2) % spawners.Length;

            Vector3 spawnPosition = spawners[spawnerIndex].transform.position;
            // The x offset is drawn between the minimum and maximum offsets.
            spawnPosition += Vector3.right * Random.Range(minOffsetSpawnPosition, maxOffsetSpawnPosition);

            float wandererJourneyLength = 41.5f;
            Vector3 wandererDirection = Vector3.forward;
            var rotation = spawners[spawnerIndex].transform.localEulerAngles;
            // Only a spawner turned exactly 180 degrees about y sends the wanderer backward. Any
            // other yaw walks it along +z; for example, a spawn at z=0 targets z=41.5.
            if(rotation.y == 180)
            {
                wandererDirection = Vector3.back;
            }
            Vector3 targetPosition = spawnPosition + wandererDirection * wandererJourneyLength;

            GameObject wandererObject = Instantiate(wandererPrefab);
            wandererObject.SetActive(true);

            wandererObject.transform.position = spawnPosition;

            // Update character rotation
            wandererObject.transform.GetChild(0).rotation = spawners[spawnerIndex].transform.rotation;

            // Update cosmetics mesh
            int clothIndex = Random.Range(0, 5);
            wandererObject.GetComponentInChildren<PlayerMeshUpdater>().UpdateMesh(allCosmetics[clothIndex].id);

            int faceIndex = Random.Range(0, allFaces.Count);
            wandererObject.GetComponentInChildren<PlayerFaceUpdater>().UpdateFace(allFaces[faceIndex].id);

            // Different direction
            for (int i = 0; i < wandererObject.transform.GetChild(0).childCount; i++)
            {
                // Keeps only each child's world x angle as its new local rotation, zeroing y and
                // z.
                wandererObject.transform.GetChild(0).GetChild(i).localRotation = Quaternion.Euler(wandererObject.transform.GetChild(0).GetChild(i).rotation.eulerAngles.x,0,0);
            }

            // Initialize runs after the position is set, so the path starts from the spawn point.
            // Parenting afterwards keeps the world position, because SetParent preserves it by
            // default.
            wandererObject.GetComponent<Wanderer>().Initialize(targetPosition);
            wandererObject.transform.SetParent(wandererContainer.transform);
        }
    }
}
