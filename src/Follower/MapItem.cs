/*
 * Describes a selectable map: MapBase holds its data and answers false to every status check,
 * while MapItem answers them from the current mission set and from bool flags stored under
 * UserOwnedMap and UserOwnedNewAndNotEquipped joined with the map id.
 */
using Five;

namespace Follower
{
    public class MapBase
    {
        public string id;
        public string mapSceneName;
        public string mapName;
        public long price;
        public bool isIAPItem = false;

        // Method for overriding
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

    public class MapItem : MapBase
    {
        public override bool isMission()
        {
            return MissionSet.Current.HasMission(id);
        }

        public override bool isUnlocked()
        {
            return SecurePrefs.GetBool(Global.UserOwnedMap + id);
        }

        public override bool isNewAndNotEquipped()
        {
            return SecurePrefs.GetBool(Global.UserOwnedNewAndNotEquipped + id);
        }
    }
}
