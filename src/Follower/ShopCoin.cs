/*
 * Shop entry for a coin pack, with its sprite and coin amount.
 */
using UnityEngine;

namespace Follower
{
    public class ShopCoin : ShopItem
    {
        public Sprite sprite;
        public int amount;
    }
}
