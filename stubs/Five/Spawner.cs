// Stand-in for the studio framework Five's Spawner: a per-scene object pool keyed by name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Five
{
    /// <summary>
    /// The pools (key and prefab) are set by the scene that holds the spawner. Spawn reuses an
    /// inactive copy of the key's prefab or makes a new one; UnSpawn deactivates a copy so it can
    /// be reused.
    /// </summary>
    public class Spawner : SceneSingleton<Spawner>
    {
        [Serializable]
        public class Pool
        {
            public string key;
            public GameObject prefab;
        }

        public List<Pool> pools = new List<Pool>();

        private readonly Dictionary<string, List<GameObject>> spawned = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// An active copy of the prefab pooled under key, or null (logged) for an unknown key.
        /// </summary>
        public GameObject Spawn(string key)
        {
            Pool pool = pools.Find(p => p != null && p.key == key);
            if (pool == null || pool.prefab == null)
            {
                Debug.LogWarning("Spawner: no pool for " + key);
                return null;
            }

            List<GameObject> copies;
            if (!spawned.TryGetValue(key, out copies))
            {
                copies = new List<GameObject>();
                spawned[key] = copies;
            }

            copies.RemoveAll(go => go == null);

            GameObject copy = copies.Find(go => !go.activeSelf);
            if (copy == null)
            {
                copy = Instantiate(pool.prefab);
                copy.transform.SetParent(transform);
                copies.Add(copy);
            }

            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Deactivates the copy; a later Spawn of its key may return it again.
        /// </summary>
        public void UnSpawn(GameObject copy)
        {
            if (copy != null)
            {
                copy.SetActive(false);
            }
        }
    }
}
