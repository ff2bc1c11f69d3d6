// Stand-in for the in-app purchase (billing) manager: there is no store here, so purchases are not
// made (every one is answered unpaid) and no store price is known.
using System;
using UnityEngine;

namespace Albeza
{
    public class IAPManager : Five.Singleton<IAPManager>
    {
        public enum PurchaseResult
        {
            SUCCESS,
            FAILED,
        }

        public void Purchase(string productId, Action<PurchaseResult> onDone)
        {
            PurchaseResult result = PurchaseResult.FAILED;
            Debug.Log("IAPManager: purchase " + productId + " - " + result);
            if (onDone != null)
            {
                onDone(result);
            }
        }

        /// <summary>
        /// No store: no price.
        /// </summary>
        public string GetProductCompletePrice(string productId)
        {
            return string.Empty;
        }
    }
}
