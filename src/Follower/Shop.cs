using System.Collections.Generic;
using UnityEngine;

namespace Follower
{
    /// <summary>
    /// The shop catalogue: coin packs and bundles, looked up by id. Sprites are loaded from
    /// Resources "Shop/" + id at each lookup.
    /// </summary>
    public static class Shop
    {
        private static readonly List<ShopCoin> Coins = new List<ShopCoin>
        {
            new ShopCoin { id = "coin.pack1", amount = 500 },
            new ShopCoin { id = "coin.pack2", amount = 1500 },
            new ShopCoin { id = "coin.pack3", amount = 5000 },
        };

        private static readonly List<ShopBundle> Bundles = new List<ShopBundle>
        {
            new ShopBundleLimited
            {
                id = "bundle.winter2018",
                name = "Winter Bundle",
                coinValue = 1000,
                remoteVarsCollection = "bundle_winter2018",
                particlePositions = new Vector3[0],
            },
        };

        /// <summary>
        /// The coin packs in shop order.
        /// </summary>
        public static List<ShopCoin> GetAllCoins()
        {
            List<ShopCoin> coins = new List<ShopCoin>(Coins);
            coins.ForEach(LoadSprite);
            return coins;
        }

        /// <summary>
        /// The coin pack with that id, or null.
        /// </summary>
        public static ShopCoin GetCoin(string id)
        {
            ShopCoin coin = Coins.Find(c => c.id == id);
            LoadSprite(coin);
            return coin;
        }

        /// <summary>
        /// The bundle with that id, or null.
        /// </summary>
        public static ShopBundle GetBundle(string id)
        {
            ShopBundle bundle = Bundles.Find(b => b.id == id);
            if (bundle != null)
            {
                bundle.sprite = Resources.Load<Sprite>("Shop/" + bundle.id);
            }

            return bundle;
        }

        /// <summary>
        /// The time-limited bundle with that id, or null (also when the bundle is not limited).
        /// </summary>
        public static ShopBundleLimited GetBundleLimited(string id)
        {
            return GetBundle(id) as ShopBundleLimited;
        }

        private static void LoadSprite(ShopCoin coin)
        {
            if (coin != null)
            {
                coin.sprite = Resources.Load<Sprite>("Shop/" + coin.id);
            }
        }
    }
}
