/*
 * Static catalog of head and body skins, plus the player's unlock and equip state. Init fills the
 * arrays and the id-keyed dictionaries, and it must run before any other member, because every
 * other method reads them. Unlock and equip state live in SecurePrefs under keys built from the
 * id, and each write is followed by SaveProgress on the AlbezaController singleton. Writes ignore
 * unknown ids, and reads treat them as locked and unequipped.
 */
using System.Collections.Generic;
using Five;

namespace Follower
{
    public static class Skins
    {
        /// <summary>
        /// Id lookups for the catalog, filled by Init and never cleared.
        /// </summary>
        private static Dictionary<string, SkinsHead> headDict = new Dictionary<string, SkinsHead>();
        private static Dictionary<string, SkinsBody> bodyDict = new Dictionary<string, SkinsBody>();
        public static SkinsHead[] allHead;
        public static SkinsBody[] allBody;

        public static void Init()
        {
            int headCount = 2;
            int bodyCount = 2;

            allHead = new SkinsHead[headCount];
            allBody = new SkinsBody[bodyCount];

            // Set Head
            allHead[0] = new SkinsHead
            {
                id = "head_01",
                price = 0,
                resourcesName = "1"
            };
            allHead[1] = new SkinsHead
            {
                id = "head_02",
                price = 0,
                resourcesName = "2"
            };

            // The dictionaries are static and never cleared, so a second Init call throws on the
            // duplicate ids in Dictionary.Add.
            PutArrayToDictionary(allHead, headDict);

            // Set Body
            allBody[0] = new SkinsBody
            {
                id = "body_01",
                price = 0,
                resourcesName = "1"
            };
            allBody[1] = new SkinsBody
            {
                id = "body_02",
                price = 0,
                resourcesName = "2"
            };

            PutArrayToDictionary(allBody, bodyDict);
        }

        private static void PutArrayToDictionary<T>(T[] ts, Dictionary<string, T> dict) where T : SkinsItem
        {
            for (int i = 0; i < ts.Length; i++)
            {
                T item = ts[i];
                dict.Add(item.id, item);
            }
        }

        public static SkinsHead GetHead(string id)
        {
            SkinsHead def;

            if (headDict.TryGetValue(id, out def))
                return def;

            // Unknown ids fall back to the first head, so after Init callers always get an entry.
            return allHead[0];
        }

        public static SkinsBody GetBody(string id)
        {
            SkinsBody def;

            if (bodyDict.TryGetValue(id, out def))
                return def;

            return allBody[0];
        }

        public static void UnlockHead(string id)
        {
            if (!headDict.ContainsKey(id))
                return;

            // Unlock flags are stored per id; for example, head_02 is stored under
            // user_head_head_02.
            SecurePrefs.SetBool("user_head_" + id, true);
            Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
        }

        public static bool IsHeadUnlocked(string id)
        {
            if (!headDict.ContainsKey(id))
                return false;

            return SecurePrefs.GetBool("user_head_" + id);
        }

        public static bool IsHeadEquipped(string id)
        {
            if (!headDict.ContainsKey(id))
                return false;

            // A single key holds the equipped head's id, so equipping one head replaces the other.
            return SecurePrefs.GetString("user_equipped_head") == id;
        }

        public static void EquipHead(string id)
        {
            if (!headDict.ContainsKey(id))
                return;

            // There is no unlock check here; the item cell checks unlock state first, or unlocks
            // in the same step.
            SecurePrefs.SetString("user_equipped_head", id);
            Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
        }

        public static void UnlockBody(string id)
        {
            if (!bodyDict.ContainsKey(id))
                return;

            SecurePrefs.SetBool("user_body_" + id, true);
            Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
        }

        public static bool IsBodyUnlocked(string id)
        {
            if (!bodyDict.ContainsKey(id))
                return false;

            return SecurePrefs.GetBool("user_body_" + id);
        }

        public static bool IsBodyEquipped(string id)
        {
            if (!bodyDict.ContainsKey(id))
                return false;

            return SecurePrefs.GetString("user_equipped_body") == id;
        }

        public static void EquipBody(string id)
        {
            if (!bodyDict.ContainsKey(id))
                return;

            SecurePrefs.SetString("user_equipped_body", id);
            Singleton<Albeza.AlbezaController>.Instance.SaveProgress();
        }
    }
}
