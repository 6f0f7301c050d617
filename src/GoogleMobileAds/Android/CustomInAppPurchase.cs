/*
 * Wraps an Android Java purchase object and forwards the product id query and the purchase
 * resolution to it through JNI calls.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android
{
    internal class CustomInAppPurchase : ICustomInAppPurchase {

        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase) {
            this.purchase = purchase;
        }

        public string ProductId {
            get {
                return purchase.Call<string>("getProductId");
            }
        }

        public void RecordResolution(PurchaseResolutionType resolution) {
            // The resolution is passed as its integer enum value.
            purchase.Call("recordResolution", (int)resolution);
        }
    }
}
