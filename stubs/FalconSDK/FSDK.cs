// Stand-in for the ads and billing SDK. Ads and billing are not rebuilt: no rewarded ad is ever
// ready and a purchase stays unpaid. Only a test's own call (internal) may change either.
using System;
using UnityEngine;

namespace FalconSDK
{
    public static class FSDK
    {
        public static readonly AdsService Ads = new AdsService();
        public static readonly InAppService InApp = new InAppService();
    }

    public class AdsService
    {
        public bool IsRewardedReady { get; internal set; }
    }

    public class InAppService
    {
        public event Action<string> PurchaseCompleted;

        public void Purchase(string productId, Action<string> onSuccess, Action<string> onFailed)
        {
            Debug.Log($"[billing] {productId}: not paid (billing stand-in)");
            onFailed?.Invoke(productId);
        }

        internal void CompletePurchase(string productId) => PurchaseCompleted?.Invoke(productId);
    }
}
