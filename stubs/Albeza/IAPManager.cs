// Stand-in for the in-app purchase (billing) manager: there is no store here, so purchases are not
// made and no store price is known. Only a test may set TestPurchaseResult to make one succeed.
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

        /// <summary>
        /// Set only by tests; when null (always, in the start) every purchase fails.
        /// </summary>
        public static PurchaseResult? TestPurchaseResult;

        public void Purchase(string productId, Action<PurchaseResult> onDone)
        {
            PurchaseResult result = TestPurchaseResult ?? PurchaseResult.FAILED;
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
