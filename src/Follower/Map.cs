using System.Collections.Generic;
using Five;
using UnityEngine;

namespace Follower
{
    /// <summary>
    /// The map catalogue. The first map is the default one (AppController unlocks and equips it on
    /// the first run); map_2 is bought with coins and map_3 is unlocked by a mission.
    /// </summary>
    public static class Map
    {
        private static readonly List<MapItem> AllMaps = new List<MapItem>
        {
            new MapItem { id = "map_1", mapSceneName = "Level1", mapName = "Map 1", price = 0 },
            new MapItem { id = "map_2", mapSceneName = "Level2", mapName = "Map 2", price = 500 },
            new MapItem { id = "map_3", mapSceneName = "Level3", mapName = "Map 3", price = long.MaxValue },
        };

        /// <summary>
        /// A new list in catalogue order; the items are the shared catalogue entries.
        /// </summary>
        public static List<MapItem> GetAllMaps()
        {
            return new List<MapItem>(AllMaps);
        }

        /// <summary>
        /// The map's icon, Resources "Maps/" + id; null when there is none.
        /// </summary>
        public static Sprite GetMapIcon(string id)
        {
            return Resources.Load<Sprite>("Maps/" + id);
        }

        public static void UnlockMap(string id)
        {
            SecurePrefs.SetBool(Global.UserOwnedMap + id, true);
            Save();
        }

        /// <summary>
        /// Makes the map the one matches are played on and clears its "new" flag. An unknown id
        /// changes nothing.
        /// </summary>
        public static void EquipMap(string id)
        {
            MapItem map = GetMap(id);
            if (map == null)
            {
                return;
            }

            SecurePrefs.SetString(Global.UserMapSceneName, map.mapSceneName);
            SecurePrefs.SetBool(Global.UserOwnedNewAndNotEquipped + id, false);
            Save();
        }

        internal static MapItem GetMap(string id)
        {
            return AllMaps.Find(map => map.id == id);
        }

        private static void Save()
        {
            if (Albeza.AlbezaController.Instance != null)
            {
                Albeza.AlbezaController.Instance.SaveProgress();
            }
            else
            {
                PlayerPrefs.Save();
            }
        }
    }
}
