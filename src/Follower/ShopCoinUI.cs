/*
 * Fills one coin pack entry in the shop from Shop.GetCoin data: its icon, its coin amount, and the
 * price text that IAPManager returns for the id mapped through AppController.IapId.
 */
using Five;
using Albeza;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Follower
{
    public class ShopCoinUI : MonoBehaviour
    {
        public RectTransform itself;
        public TextMeshProUGUI textAmount;
        public TextMeshProUGUI textCost;
        public Image image;

        string shopCoinId;
        int amount;
        [HideInInspector]
        public ShopCoin shopCoin;

        public void Initialize(string shopCoinId)
        {
            Debug.Log("!$! ShopCoinUI Initialize ======================================");
            this.shopCoinId = shopCoinId;
            // shopCoinId must name an existing pack, because the returned entry is dereferenced
            // right away.
            this.shopCoin = Shop.GetCoin(shopCoinId);
            amount = shopCoin.amount;
            image.sprite = shopCoin.sprite;
            textAmount.text = amount.Format();
			textCost.text = IAPManager.Instance.GetProductCompletePrice(AppController.IapId(shopCoin.id));
        }
    }
}
