using UnityEngine;
using Five;
using UnityEngine.SceneManagement;

namespace Follower
{
    /// <summary>
    /// Shared data for a purchasable cosmetic, with prices per game mode and an optional unlock
    /// mission.
    /// </summary>
    public abstract class CosmeticsBase : ScriptableObject
    {
        public string name;
        public string id;
        public int classicPrice;
        public int battlePrice;
        public int royalPrice;
        public string missionid;
        public bool isNew;

        /// <summary>
        /// An item is locked only when it is not unlocked and is not tied to a mission.
        /// </summary>
        public bool isLock()
        {
            return !isUnlocked() && !isMission() && !isFreeMission();
        }

        public abstract bool isMission();

        public abstract bool isUnlocked();

        public abstract bool isNewAndNotEquipped();

        /// <summary>
        /// Looks up the mission set for the active scene by name.
        /// </summary>
        public bool isFreeMission()
        {
            if (!isMission())
                return false;

            MissionSet set = MissionSet.GetFor(SceneManager.GetActiveScene().name);

            return set.HasMission(missionid);
        }
    }
}
