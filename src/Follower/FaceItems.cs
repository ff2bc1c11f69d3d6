/*
 * A face cosmetic: unlock and new-item flags come from SecurePrefs keys built from its id, and
 * mission status comes from the current MissionSet.
 */
using SecurePrefs = Five.SecurePrefs;

namespace Follower
{
    public class FaceItems : CosmeticsBase
    {
        public int index;

        public override bool isMission()
        {
            return MissionSet.Current.HasMission(id);
        }

        public override bool isUnlocked()
        {
            return SecurePrefs.GetBool("user_face_" + id);
        }

        public override bool isNewAndNotEquipped()
        {
            return SecurePrefs.GetBool("user_new_equipped" + id);
        }
    }
}
