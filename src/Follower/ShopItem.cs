/*
 * Base shop entry carrying only the string id that bundles are looked up and marked bought by.
 */
using System;

namespace Follower
{
    [Serializable]
    public class ShopItem
    {
        public string id;
    }
}
