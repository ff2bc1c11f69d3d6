/*
 * Shop bundle entry with a display name, sprite, coin value and coin text offset.
 */
using System;
using UnityEngine;

namespace Follower
{
    [Serializable]
    public class ShopBundle : ShopItem
    {
        public string name;
        public Sprite sprite;
        public int coinValue;
        public Vector3 textCoinOffset;
    }
}
