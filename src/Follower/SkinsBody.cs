/*
 * Body skin that loads its sprite from Resources at Skins/Clothes/clothes_ followed by
 * resourcesName.
 */
using UnityEngine;

namespace Follower
{
    public class SkinsBody : SkinsItem
    {
        public string resourcesName;

        public Sprite LoadBodySprite()
        {
            return Resources.Load<Sprite>("Skins/Clothes/clothes_" + resourcesName);
        }
    }
}
