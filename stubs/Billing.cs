// Stand-ins for billing: Prime31's IAP (with IAPProduct, GooglePurchase and Utils) and AdUnion
// (Adunion4Unity, AdPayCallback), which also shows AdUnion's banners and full-screen ads. Billing
// answers unpaid in the next frame: no owned items, purchases fail. Only a test's own call may set paid.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
    }

    public class GooglePurchase
    {
        public string productId;
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            System.Collections.IEnumerable items = obj as System.Collections.IEnumerable;
            Debug.Log(items == null ? "" + obj : "[" + string.Join(", ", System.Linq.Enumerable.Cast<object>(items)) + "]");
        }
    }

    public static class IAP
    {
        public static bool paid;
        public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

        internal static void Reset()
        {
            paid = false;
            androidPurchasedItems.Clear();
        }

        /// <summary>
        /// Does nothing here; no billing service is bound.
        /// </summary>
        public static void init(string androidPublicKey)
        {
        }

        /// <summary>
        /// Returns one product for each requested Android SKU, known or not, carrying only its id;
        /// the iOS identifiers are ignored, while the store drops unknown SKUs and fills in prices
        /// and titles.
        /// </summary>
        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
        {
            Host.Post(() =>
            {
                List<IAPProduct> products = new List<IAPProduct>();
                foreach (string id in androidSkus)
                    products.Add(new IAPProduct { productId = id });
                completionHandler(products);
            });
        }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Host.Post(() =>
            {
                if (paid)
                    androidPurchasedItems.Add(new GooglePurchase { productId = productId });
                completionHandler(paid, paid ? null : "unpaid");
            });
        }

        /// <summary>
        /// Answers once for each owned item.
        /// </summary>
        public static void restoreCompletedTransactions(Action<string> completionHandler)
        {
            Host.Post(() =>
            {
                foreach (GooglePurchase item in androidPurchasedItems.ToArray())
                    completionHandler(item.productId);
            });
        }
    }
}

public class AdPayCallback
{
    public static AdPayCallback Instance = new AdPayCallback();
    internal Action<string> callback;

    public void SetCallback(Action<string> callback)
    {
        this.callback = callback;
    }
}

public class Adunion4Unity
{
    public static Adunion4Unity Instance = new Adunion4Unity();
    public static bool paid;

    public void ShowBanner(string location)
    {
        Debug.Log("AdUnion: banner shown at " + location);
    }

    public void CloseBanner()
    {
        Debug.Log("AdUnion: banner closed");
    }

    public void MoreGame()
    {
        Debug.Log("AdUnion: more games shown");
    }

    public void ShowFullScreenAd(string location)
    {
        Debug.Log("AdUnion: full-screen ad shown at " + location);
    }

    /// <summary>
    /// A paid purchase calls AdPayCallback's callback with the product; an unpaid one answers nothing.
    /// </summary>
    public void Pay(int price, string productId)
    {
        Debug.Log("AdUnion: pay for " + productId);
        Host.Post(() =>
        {
            if (paid && AdPayCallback.Instance.callback != null)
                AdPayCallback.Instance.callback(productId);
        });
    }
}

namespace UnityHost
{
    internal static class Sdks
    {
        internal static void Reset()
        {
            ChartboostSDK.Chartboost.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
            Supersonic.Reset();
            Prime31.AdMob.Reset();
            Prime31.IAP.Reset();
            Adunion4Unity.paid = false;
            AdPayCallback.Instance.callback = null;
        }
    }
}
