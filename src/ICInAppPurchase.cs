/*
 * Static coordinator for in-app purchases. After login it creates the Android billing handler,
 * loads the market item list from the web service and hands it to waiting listeners. Listeners are
 * one-shot: OnGetMarketItems and OnGetSkus are cleared after firing, and pending token-value
 * lookups are answered and dropped. A persistent scene object calls back on each menu entry, which
 * first retries failed confirmations and then reinitializes.
 */
using UnityEngine;
using System;
using MiniJSON;
using System.Collections.Generic;

public static class ICInAppPurchase
{
    private class PendingValueCheck
    {
        public PendingValueCheck(Action<long> resultAction, string productID)
        {
            OnResultFound = resultAction;
            ProductID = productID;
        }

        public Action<long> OnResultFound { get; private set; }
        public string ProductID {get; private set;}
    }


    public static bool HasMarketItems { get { return mMarketItems != null; } }
    public static Action OnGetMarketItems;
    public static Action<string[]> OnGetSkus;

    private static bool mInitialized;
    private static ICAndroidIAP mAndroid;
    private static ICiOSIAP mIOS;
    private static ICIAPBehaviour mSceneBehaviour;
    private static MarketItem[] mMarketItems;
    /// <summary>
    /// Set by the Android handler when a backend confirmation or a consume fails; checked on the
    /// next menu entry.
    /// </summary>
    private static bool mNeedRetry = false;
    private static List<PendingValueCheck> mPendingValueChecks = new List<PendingValueCheck>();

    public static void Initialize()
    {
        // Runs at most once per menu entry, because OnEnterMenu clears mInitialized before calling
        // this again.
        if(mInitialized || !AccountHandler.IsLoggedIn)
        {
            return;
        }

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_NO_INTERNET_CONNECTION"));
            return;
        }

        // The handler subscribes to OnGetSkus in its constructor, so it must exist before
        // GetProducts can fire and clear that event.
        mAndroid = new ICAndroidIAP(WebServiceParameters.PublicAndroidIABKey);

        // The scene object is created once and survives scene loads, so later reinitializations
        // reuse it.
        if(mSceneBehaviour == null)
        {
            var go = new GameObject("ICInAppPurchaseBehaviour");
            mSceneBehaviour = go.AddComponent<ICIAPBehaviour>();
            mSceneBehaviour.OnMenuSceneLoaded += OnEnterMenu;
            GameObject.DontDestroyOnLoad(mSceneBehaviour);
        }

        GetProducts();

        mInitialized = true;
    }

    private static void GetProducts()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_NO_INTERNET_CONNECTION"));
            return;
        }

        WebServices.ListMarketItems().OnCompleteEvent += OnGotProducts;
    }

    private static void OnGotProducts(WebResult result)
    {
        if (!result.Success)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_NO_INTERNET_CONNECTION"));
            }
            else
            {
                GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_STORE_LISTING") + " " + PeldevioLanguageManager.Get(result.Error));
            }
            return;
        }

        if (!result.Data.ContainsKey("MarketItems"))
        {
            GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_STORE_LISTING") + " No available market items.");
            return;
        }

        mMarketItems = MarketItemParser.Parse(result.Data["MarketItems"]).ToArray();

        // Both events are invoked once and then cleared, so subscribers must register again before
        // the next load.
        if(OnGetMarketItems != null)
        {
            OnGetMarketItems();
            OnGetMarketItems = null;
        }

        if (OnGetSkus != null)
        {
            var skus = new List<string>();
            for(int i = 0; i < mMarketItems.Length; i++)
            {
                // Disabled items are left out of the SKU list, and the remaining IDs are trimmed
                // before the store query.
                if (!mMarketItems[i].Disabled)
                {
                    skus.Add(mMarketItems[i].MarketID.Trim());
                }
            }
            OnGetSkus(skus.ToArray());
            OnGetSkus = null;
        }
        
        // Each pending lookup gets the worth of the first item with an equal MarketID; lookups
        // with no match are cleared without a callback.
        for (int i = 0; i < mPendingValueChecks.Count; i++ )
        {
            for (int n = 0; n < mMarketItems.Length; n++)
            {
                if(mMarketItems[n].MarketID == mPendingValueChecks[i].ProductID)
                {
                    mPendingValueChecks[i].OnResultFound(mMarketItems[n].ICGWorth);
                    break;
                }
            }
        }
        mPendingValueChecks.Clear();
    }

    public static void GetTokenValue(string productID, Action<long> resultAction)
    {
        // Before the list loads, the callback is queued and later answered by OnGotProducts.
        if (mMarketItems == null)
        {
            mPendingValueChecks.Add(new PendingValueCheck(resultAction, productID));
            return;
        }

        // With the list loaded, the callback runs synchronously, and not at all for an unknown
        // product ID.
        for(int i = 0; i < mMarketItems.Length; i++)
        {
            if(mMarketItems[i].MarketID == productID)
            {
                resultAction(mMarketItems[i].ICGWorth);
                break;
            }
        }
    }

    public static void SetRetryFlag()
    {
        mNeedRetry = true;
    }

    private static void OnEnterMenu()
    {
        // Retry uses the existing Android handler before Initialize can replace it with a new one.
        Retry();
        mInitialized = false;
        Initialize();
    }

    private static void Retry()
    {
        if(!mNeedRetry)
        {
            return;
        }

        mNeedRetry = false;

        mAndroid.RetryConfirmations();
    }

    public static MarketItem GetItemByMarketID(string itemName)
    {
        // Expects the market list to be loaded; matching is by substring, so the first item whose
        // ID contains the name is returned, e.g. "gold" matches "pack_gold_10".
        for (int i = 0; i < mMarketItems.Length; i++)
        {
            if (mMarketItems[i].MarketID.Contains(itemName))
            {
                return mMarketItems[i];
            }
        }

        return null;
    }

    public static void SetPurchasables(object[] data)
    {
        var products = new List<Purchasable>();

        // Keeps each store product whose ID equals an enabled market item, in store order, with
        // that item's worth as its amount; disabled or unknown products are dropped.
        for (int i = 0; i < data.Length; i++)
        {
            var p = new Purchasable(data[i]);

            foreach (MarketItem item in mMarketItems)
            {
                if (item.MarketID == p.ProductID)
                {
                    if (!item.Disabled)
                    {
                        p.Amount = item.ICGWorth;
                        p.Item = item;
                        products.Add(p);
                    }
                    break;
                }
            }
        }

        GetTokensManager.SetProducts(products.ToArray());
    }
}
