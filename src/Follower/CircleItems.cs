using SecurePrefs = Five.SecurePrefs;

namespace Follower
{
    /// <summary>
    /// Circle colour cosmetic: index is its cell in the palette and opacity the percentage its
    /// translucent fill keeps (100 is opaque). Unlock and new flags are kept in SecurePrefs under
    /// keys built from its id.
    /// </summary>
    public class CircleItems : CosmeticsBase
    {
        public int index;
        public float opacity = 100;

        public override bool isMission()
        {
            return MissionSet.Current.HasMission(id);
        }

        public override bool isUnlocked()
        {
            return SecurePrefs.GetBool("user_circle_" + id);
        }

        public override bool isNewAndNotEquipped()
        {
            return SecurePrefs.GetBool("user_new_equipped" + id);
        }
    }
}
