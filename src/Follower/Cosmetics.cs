/*
 * Builds a fixed catalogue of three kinds of cosmetic entries (outfit items, faces and circles)
 * and answers lookups by string id. Init must run before anything else: it loads the palette
 * texture, fills the three public lists and copies each one into a private dictionary keyed by id,
 * which every lookup method reads. Outfit ids load head and body prefabs from Resources, face ids
 * map to an index, and circle ids map to a colour sampled from one cell of the palette grid.
 * Unlock, mission and "new" state is not stored here; CosmeticsItem reads it from secure prefs and
 * the current mission set on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * helper cosmetics class
 * calls from other classes
 */
namespace Follower
{
    [Serializable]
    public static class Cosmetics
    {
        /// <summary>
        /// Lookup tables keyed by id, filled only by Init; until Init runs, every lookup below
        /// misses and falls back to its default result.
        /// </summary>
        private static Dictionary<string, CosmeticsItem> cosmeticsDict = new Dictionary<string, CosmeticsItem>();
        private static Dictionary<string, FaceItems> facesDict = new Dictionary<string, FaceItems>();
        private static Dictionary<string, CircleItems> circlesDict = new Dictionary<string, CircleItems>();
        /// <summary>
        /// Master lists set by Init. They stay null before it runs, so the GetAll methods would
        /// throw ArgumentNullException from the List copy constructor.
        /// </summary>
        public static List<CosmeticsItem> allCosmetics;
        public static List<FaceItems> allFaces;
        public static List<CircleItems> allCircles;

        /// <summary>
        /// Texture sampled by the circle colour methods; loaded in Init and null before it.
        /// </summary>
        private static Texture2D palette;

        /// <summary>
        /// Must run exactly once. The dictionaries are static and never cleared, so a second call
        /// reaches Dictionary.Add with ids already present and throws ArgumentException.
        /// Resources.Load returns null if the palette asset is missing, which only surfaces later,
        /// when a circle colour method reads the palette width.
        /// </summary>
        public static void Init()
        {
            palette = Resources.Load<Texture2D>("Palettes/palletes_1");
            // Ids need not appear in numeric order, but each must be unique within this list or
            // PutArrayToDictionary throws. The list order is the order GetAllCosmetics returns.
            allCosmetics = new List<CosmeticsItem>
            {
                //Free
                new CosmeticsItem { id = "cosmetic_1", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_2", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_3", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_4", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_5", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Free },

                //Mission
                new CosmeticsItem { id = "cosmetic_11", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_6", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_8", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_12", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_14", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_10", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_7", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_23", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_32", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_27", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },

                new CosmeticsItem { id = "cosmetic_19", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_29", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_21", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_24", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_9", price = long.MaxValue, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_40", price = 0, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.Mission, rarityType = CosmeticsBase.RarityType.Free },

                new CosmeticsItem { id = "cosmetic_44", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_45", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_46", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_53", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_51", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },
                new CosmeticsItem { id = "cosmetic_52", price = 0, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Ad, rarityType = CosmeticsBase.RarityType.Free },

                //Vip
                new CosmeticsItem { id = "cosmetic_15", price = 50, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_20", price = 100, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },

                new CosmeticsItem { id = "cosmetic_16", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_25", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_30", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_33", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_34", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_35", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_47", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_48", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_49", price = 200, isLockHidden = false,
                    unlockType = CosmeticsBase.UnlockedType.Coin, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_26", price = 200, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_31", price = 200, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },

                new CosmeticsItem { id = "cosmetic_28", price = 300, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_22", price = 300, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },

                new CosmeticsItem { id = "cosmetic_17", price = 400, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_18", price = 400, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },

                new CosmeticsItem { id = "cosmetic_41", price = 0, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_42", price = 0, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
                new CosmeticsItem { id = "cosmetic_43", price = 0, isLockHidden = true,
                    unlockType = CosmeticsBase.UnlockedType.IAP, rarityType = CosmeticsBase.RarityType.Premium },
            };
            // The dictionary is filled from the list, so both hold the same item instances; a
            // change made to an item through one is seen through the other.
            PutArrayToDictionary(allCosmetics, cosmeticsDict);

            // Faces carry an explicit index, here 0 to 11, one less than the number in each id;
            // GetFaceIndex returns it.
            allFaces = new List<FaceItems>
            {
                new FaceItems { id = "face_1", index = 0, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_2", index = 1, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_3", index = 2, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_4", index = 3, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_5", index = 4, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_6", index = 5, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_7", index = 6, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_8", index = 7, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_9", index = 8, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_10", index = 9, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_11", index = 10, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new FaceItems { id = "face_12", index = 11, price = 200, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },

            };
            PutArrayToDictionary(allFaces, facesDict);

            // Circle indexes run 1 to 9 and choose a palette cell in GetCircleColor; no circle
            // here uses index 0, the first cell.
            allCircles = new List<CircleItems>
            {
                new CircleItems { id = "circle_1", index = 1, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_2", index = 2, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_3", index = 3, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_4", index = 4, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_5", index = 5, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_6", index = 6, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_7", index = 7, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_8", index = 8, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },
                new CircleItems { id = "circle_9", index = 9, price = 0, isLockHidden = false, unlockType = CosmeticsBase.UnlockedType.Coin },


            };
            PutArrayToDictionary(allCircles, circlesDict);
        }

        /// <summary>
        /// Copies each item into the dictionary under its id. Add is used rather than the indexer,
        /// so a duplicate id throws ArgumentException instead of silently replacing the earlier
        /// item, and a null id throws ArgumentNullException.
        /// </summary>
        private static void PutArrayToDictionary<T>(List<T> ts, Dictionary<string, T> dict) where T : CosmeticsBase
        {
            for (int i = 0; i < ts.Count; i++)
            {
                dict.Add(ts[i].id, ts[i]);
            }
        }

        /// <summary>
        /// Returns a new list so callers can sort or filter without disturbing allCosmetics; the
        /// items themselves are shared, not copied.
        /// </summary>
        public static List<CosmeticsItem> GetAllCosmetics()
        {
            return new List<CosmeticsItem>(allCosmetics);
        }

        /// <summary>
        /// Copy of allFaces with the same item instances, as in GetAllCosmetics.
        /// </summary>
        public static List<FaceItems> GetAllFaces()
        {
            return new List<FaceItems>(allFaces);
        }

        /// <summary>
        /// Copy of allCircles with the same item instances, as in GetAllCosmetics.
        /// </summary>
        public static List<CircleItems> GetAllCircles()
        {
            return new List<CircleItems>(allCircles);
        }

        /// <summary>
        /// NULL is the first member, so it is also default(CosmeticType).
        /// </summary>
        public enum CosmeticType
        {
            NULL, Cosmetics, Circle, Faces
        }

        /// <summary>
        /// Classifies an id by checking the dictionaries in the order cosmetics, faces, circles,
        /// and the first hit wins. Unknown ids, and every id before Init, give NULL. A null id
        /// throws ArgumentNullException from ContainsKey.
        /// </summary>
        public static CosmeticType GetType(string id)
        {
            if (cosmeticsDict.ContainsKey(id)) return CosmeticType.Cosmetics;
            if (facesDict.ContainsKey(id)) return CosmeticType.Faces;
            if (circlesDict.ContainsKey(id)) return CosmeticType.Circle;
            return CosmeticType.NULL;
        }

        /// <summary>
        /// Pair of prefabs for an outfit item: head is loaded from Hairs/Player and body from
        /// Clothes/Player, both under the same id.
        /// </summary>
        public class Parts
        {
            public GameObject head;
            public GameObject body;
        }
        /// <summary>
        /// Returns null for ids that are not outfit items. For cosmetic_15 it loads
        /// Hairs/Player/cosmetic_15 and Clothes/Player/cosmetic_15. Resources.Load yields null for
        /// any path without an asset, so callers must check head and body separately.
        /// </summary>
        public static Parts GetCosmeticPrefab(string id)
        {
            if (!cosmeticsDict.ContainsKey(id)) return null;
            Parts parts = new Parts()
            {
                head = Resources.Load<GameObject>("Hairs/Player/" + id),
                body = Resources.Load<GameObject>("Clothes/Player/" + id)
            };
            return parts;
        }

        /// <summary>
        /// Unknown ids fall back to 0, which is also face_1's index, so the result alone cannot
        /// tell an unknown id from face_1.
        /// </summary>
        public static int GetFaceIndex(string id)
        {
            if (!facesDict.ContainsKey(id)) return 0;
            // The ContainsKey check above means TryGetValue finds the entry here, so item is set
            // before its index is read.
            FaceItems item;
            facesDict.TryGetValue(id, out item);
            return item.index;
        }

        /// <summary>
        /// Returns white for any id that is not a circle. For a circle, the palette is treated as a
        /// grid of PaletteMaxCount by PaletteMaxCount cells filled row by row from the origin. The
        /// pixel sampled is the centre of the cell the index selects, so the colour comes from
        /// inside that cell and not from its border with a neighbour.
        /// </summary>
        public static Color GetCircleColor(string id)
        {
            CircleItems item;
            Color color = Color.white;
            if (circlesDict.TryGetValue(id, out item))
            {
                //get color from palette
                int index = item.index;
                // Integer division already floors index / 8.
                int cellX = index % Global.PaletteMaxCount;
                int cellY = Mathf.FloorToInt(index / Global.PaletteMaxCount);
                int paletteWidth = palette.width;
                int paletteHeight = palette.height;
                // Cell size uses integer division, so a palette whose size is not a multiple of
                // PaletteMaxCount leaves unused pixels along its right and top edges.
                int cellWidth = paletteWidth / Global.PaletteMaxCount;
                int cellHeight = paletteHeight / Global.PaletteMaxCount;
                // Worked example: index 9 on a 256x256 palette gives cellX 1 and cellY 1, a cell of
                // 32, so pixelX = 32 + 16 = 48 and pixelY = 48. GetPixel counts y from the bottom
                // edge.
                int pixelX = Mathf.FloorToInt(cellX * cellWidth + cellWidth / 2f);
                int pixelY = Mathf.FloorToInt(cellY * cellHeight + cellHeight / 2f);
                // GetPixel needs the texture imported with read/write enabled. The palette is
                // sampled again on every call; no colour is cached.
                color = palette.GetPixel(pixelX, pixelY);
            }

            return color;
        }

        /// <summary>
        /// Uses the same palette sampling as GetCircleColor, then replaces alpha with the item's
        /// opacity read as a percentage: opacity 40 gives alpha 0.4. Unknown ids return opaque
        /// white.
        /// </summary>
        public static Color GetCircleOpacityColor(string id)
        {
            CircleItems item;
            Color color = Color.white;
            if (circlesDict.TryGetValue(id, out item))
            {
                //get color from palette
                int index = item.index;
                int cellX = index % Global.PaletteMaxCount;
                int cellY = Mathf.FloorToInt(index / Global.PaletteMaxCount);
                int paletteWidth = palette.width;
                int paletteHeight = palette.height;
                int cellWidth = paletteWidth / Global.PaletteMaxCount;
                int cellHeight = paletteHeight / Global.PaletteMaxCount;
                int pixelX = Mathf.FloorToInt(cellX * cellWidth + cellWidth / 2f);
                int pixelY = Mathf.FloorToInt(cellY * cellHeight + cellHeight / 2f);
                color = palette.GetPixel(pixelX, pixelY);
                // Red, green and blue come from the palette and only alpha is overridden. Dividing
                // by 100f keeps the division in floating point, so opacity 40 gives 0.4 instead of
                // truncating to 0.
                color = new Color(color.r, color.g, color.b, 1 * (item.opacity /100f));
            }

            return color;
        }

        /// <summary>
        /// Checks outfit items, then circles, then faces, and asks the matching item. Ids found in
        /// none of them, including every id before Init, count as locked.
        /// </summary>
        public static bool IsUnlocked(string id)
        {
            if (cosmeticsDict.ContainsKey(id)) return cosmeticsDict[id].isUnlocked();
            if (circlesDict.ContainsKey(id)) return circlesDict[id].isUnlocked();
            if (facesDict.ContainsKey(id)) return facesDict[id].isUnlocked();
            return false;
        }
    }

    /// <summary>
    /// Fields shared by all catalogue entries. The virtual checks return false unless a subclass
    /// overrides them, so a plain CosmeticsBase never reports a mission, an unlock or a new item.
    /// </summary>
    public class CosmeticsBase
    {
        /// <summary>
        /// Key used by every dictionary above and by the pref keys in CosmeticsItem; it must be
        /// unique within its kind.
        /// </summary>
        public string id;
        public long price;
        public UnlockedType unlockType;
        public RarityType rarityType;
        public bool isLockHidden;

        public enum RarityType
        {
            Free,
            Premium,
        }

        public enum UnlockedType
        {
            Mission, Coin, IAP, Ad
        }

        public virtual bool isMission()
        {
            return false;
        }

        public virtual bool isUnlocked()
        {
            return false;
        }
        public virtual bool isNewAndNotEquipped()
        {
            return false;
        }
    }

    /// <summary>
    /// Outfit entry whose state is read live on each call rather than cached, so changes written
    /// elsewhere show at once.
    /// </summary>
    public class CosmeticsItem : CosmeticsBase
    {
        public override bool isMission() {
            // True when the current mission set holds a mission with this item's id;
            // MissionSet.Current must be available whenever this is called.
            return MissionSet.Current.HasMission(id);
        }

        public override bool isUnlocked() {
            // Reads the secure pref stored under user_cosmetic_ plus the id, for example
            // user_cosmetic_cosmetic_15; whatever unlocks an item must write that exact key.
            return Five.SecurePrefs.GetBool("user_cosmetic_" + id);
        }

        public override bool isNewAndNotEquipped()
        {
            // The key has no separator between prefix and id, for example
            // user_new_equippedcosmetic_15; code that sets or clears this flag must build the same
            // string.
            return Five.SecurePrefs.GetBool("user_new_equipped" + id);
        }
    }
}
