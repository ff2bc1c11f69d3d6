/*
 * Head skin that loads its sprite from Resources at Skins/Hairs/hair_ followed by resourcesName.
 */
using UnityEngine;

namespace Follower
{
    public class SkinsHead : SkinsItem
    {
        public string resourcesName;

        public Sprite LoadHeadSprite()
        {
            return Resources.Load<Sprite>("Skins/Hairs/hair_" + resourcesName);
        }
    }
}
