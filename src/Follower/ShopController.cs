using System.Collections.Generic;
using Albeza;
using Five;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Follower
{
    /// <summary>
    /// The "Shop" scene, opened over the others by AppController.OpenShop: coin packs bought
    /// through the store, and free coins for a rewarded ad.
    /// </summary>
    public class ShopController : SceneSingleton<ShopController>
    {
        /// <summary>
        /// One cell per coin pack, in the order of Shop's packs.
        /// </summary>
        public List<ShopCoinUI> coinCells = new List<ShopCoinUI>();

        public int freeCoinAmount = 50;

        /// <summary>
        /// Called after free coins are added (set by the screen below the shop that shows
        /// them).
        /// </summary>
        public System.Action OnWatchFreeCoin;

        private void Start()
        {
            List<ShopCoin> coins = Shop.GetAllCoins();
            for (int i = 0; i < coinCells.Count && i < coins.Count; i++)
            {
                coinCells[i].Initialize(coins[i].id);
            }
        }

        /// <summary>
        /// Buys the pack of that cell through the store; its coins are added only when the store
        /// reports the purchase paid.
        /// </summary>
        public void BuyCoin(int cellIndex)
        {
            if (cellIndex < 0 || cellIndex >= coinCells.Count || coinCells[cellIndex].shopCoin == null)
            {
                return;
            }

            ShopCoin coin = coinCells[cellIndex].shopCoin;
            Vector3 from = coinCells[cellIndex].transform.position;
            IAPManager.Instance.Purchase(AppController.IapId(coin.id), result =>
            {
                if (result != IAPManager.PurchaseResult.SUCCESS)
                {
                    return;
                }

                UserData.AddCoins(coin.amount);
                if (CurrencyEffectController.Instance != null)
                {
                    CurrencyEffectController.Instance.SpawnCoins(coin.amount, from, PanelCoin.Instance, Color.white);
                }
            });
        }

        /// <summary>
        /// A rewarded ad; once watched, freeCoinAmount coins are added and the watch-ads missions
        /// advance.
        /// </summary>
        public void WatchFreeCoin()
        {
            AlbezaController.Instance.ShowRewardedAd(watched =>
            {
                if (!watched)
                {
                    return;
                }

                UserData.AddCoins(freeCoinAmount);
                Singleton<AppController>.Instance.IncrementWatchAdsMission();
                if (CurrencyEffectController.Instance != null)
                {
                    CurrencyEffectController.Instance.SpawnCoins(freeCoinAmount, transform.position, PanelCoin.Instance, Color.white);
                }

                if (OnWatchFreeCoin != null)
                {
                    OnWatchFreeCoin();
                }
            }, "FreeCoin");
        }

        /// <summary>
        /// Closes the shop.
        /// </summary>
        public void Back()
        {
            SceneManager.UnloadSceneAsync(Global.SceneShop);
        }
    }
}
