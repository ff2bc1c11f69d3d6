using Albeza;
using Five;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Follower
{
    /// <summary>
    /// A limited bundle's promo pop-up (its scene is named in the bundle's badge and in the menu's
    /// promo list): the bundle's name and coins, bought through the store, and closed.
    /// </summary>
    public class BundlePromoController : MonoBehaviour
    {
        public string bundleId;
        public TextMeshProUGUI textName;
        public TextMeshProUGUI textCoins;

        private void Start()
        {
            ShopBundle bundle = Shop.GetBundle(bundleId);
            textName.text = bundle.name;
            textCoins.text = bundle.coinValue.Format();
        }

        /// <summary>
        /// Buys the bundle; it is owned and its coins are added only when the store reports it paid.
        /// </summary>
        public void Buy()
        {
            ShopBundle bundle = Shop.GetBundle(bundleId);
            IAPManager.Instance.Purchase(AppController.IapId(bundle.id), result =>
            {
                if (result != IAPManager.PurchaseResult.SUCCESS)
                {
                    return;
                }
                SecurePrefs.SetBool("user_bundle_" + bundle.id, true);
                UserData.AddCoins(bundle.coinValue);
                Close();
            });
        }

        public void Close()
        {
            SceneManager.UnloadSceneAsync(gameObject.scene.name);
        }
    }
}
