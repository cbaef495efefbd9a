/*
 * Drives Google Play billing for credit purchases. Once billing is reported supported and the SKU
 * list arrives from ICInAppPurchase, it queries the inventory, publishes the store's product info
 * and turns every owned purchase into a ConfirmationRequest. Each request asks the backend to add
 * credits for the signed purchase and, on success, updates the wallet and consumes the product.
 * Requests stay listed until Google reports consumption; failures set the shared retry flag so
 * RetryConfirmations can run them again.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ICAndroidIAP
{
    /*Sequence:
            1. Get buyable product IDs from the webservice
            2. Check what products are available in the store
            3. See if any of these has been bought, then ask the backend to add the values to the users account */

    private class ConfirmationRequest
    {
        /// <summary>
        /// Captures the purchase data and asks for the product's credit worth, which may arrive at
        /// once or only after the market items load; until then the worth stays -1.
        /// </summary>
        public ConfirmationRequest(GooglePurchase purchase)
        {
            this.OrderID = purchase.orderId;
            mOriginalJson = purchase.originalJson;
            mSignature = purchase.signature;
            mProductID = purchase.productId;
            var dict = (Dictionary<string, object>)Json.Deserialize(purchase.originalJson);
            
            mTokenValue = -1;
            ICInAppPurchase.GetTokenValue((string)dict["productId"], ReceiveTokenValue);
        }

        /// <summary>
        /// Runs an Execute that was called before the worth was known.
        /// </summary>
        private void ReceiveTokenValue(long tokenValue)
        {
            mTokenValue = tokenValue;
            if(mExecuteOnTokenGet)
            {
                Execute();
            }
        }

        public string OrderID { get; private set; }

        private long mTokenValue;
        private string mOriginalJson;
        private string mSignature;
        private string mProductID;
        private WebResult mRequest;
        private bool mSkipNextRetry;
        private bool mExecuteOnTokenGet;

        public void Execute()
        {
            // Without a worth, the request only remembers to run once ReceiveTokenValue delivers
            // it.
            if (mTokenValue < 0)
            {
                mExecuteOnTokenGet = true;
                return;
            }
            else
            {
                mExecuteOnTokenGet = false;
            }

            var args = new Dictionary<string, object>();
            args["SignedData"] = mOriginalJson;
            args["Signature"] = mSignature;
            

            // A request still in flight is timed out before sending again; mSkipNextRetry makes
            // its failure callback swallow that timeout instead of setting the retry flag.
            if(mRequest != null)
            {
                mSkipNextRetry = true;
                mRequest.TimeOut();
            }

            // Sends the signed purchase JSON and its signature together with the product's worth.
            mRequest = WebServices.AddCredits(mTokenValue, args);
            mRequest.OnCompleteEvent += OnBackendConfirmed;
        }

        private void OnBackendConfirmed(WebResult result)
        {
            if (!result.Success)
            {
                if (mSkipNextRetry)
                {
                    mSkipNextRetry = false;
                }
                else
                {
                    ICInAppPurchase.SetRetryFlag();
                }
            }
            else
            {

                // Credits and supporter score come from the backend reply; consuming the product
                // afterwards lets Google report consumption, which removes this request from the
                // list.
                mRequest = null;
                Wallet.SetCredits(int.Parse(result.Data["Credits"].ToString()));

                SupporterTitleHandler.UpdateScore(double.Parse(result.Data["SupporterTitleScore"].ToString()));

                GoogleIAB.consumeProduct(mProductID);
            }
        }
    }

    string[] mSKUs;
    List<GooglePurchase> mPurchases;
    List<GoogleSkuInfo> mSkuInfo;
    List<ConfirmationRequest> mConfirmationRequests = new List<ConfirmationRequest>();

    public ICAndroidIAP(string publicKey)
    {
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSuceeded;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        ICInAppPurchase.OnGetSkus += OnGetSkus;
        GoogleIAB.init(publicKey);
    }

    public bool IsBillingSupported { get; private set; }

    private void OnBillingSupported()
    {
        IsBillingSupported = true;
        GoogleIAB.setAutoVerifySignatures(false);
        TryPhase2();
    }

    void OnBillingNotSupported(string error)
    {
        IsBillingSupported = false;
        GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_IAP_NOT_SUPPORTED"));
    }

    private void OnGetSkus(string[] skus)
    {
        mSKUs = skus;
        TryPhase2();
    }

    /// <summary>
    /// Called both when billing support is reported and when SKUs arrive; the inventory query runs
    /// only when both are present, so whichever comes second triggers it.
    /// </summary>
    private void TryPhase2()
    {
        if (!IsBillingSupported || mSKUs == null || mSKUs.Length == 0)
        {
            return;
        }

        GoogleIAB.queryInventory(mSKUs);
    }

    void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfo)
    {
        mPurchases = purchases;
        mSkuInfo = skuInfo;
        
        // Phase3 needs the market items to map SKUs to worths, so it waits on the one-shot
        // OnGetMarketItems event when they have not loaded yet.
        if(!ICInAppPurchase.HasMarketItems)
        {
            ICInAppPurchase.OnGetMarketItems += Phase3;
        }
        else
        {
            Phase3();
        }
    }

    void OnQueryInventoryFailed(string error)
    {
        GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_GOOGLE_SERVER") + " " + error);
    }

    void Phase3()
    {
        ICInAppPurchase.SetPurchasables(mSkuInfo.ToArray());

        // Every purchase the inventory reports is sent for confirmation, the same path a fresh
        // purchase takes.
        for (int i = 0; i < mPurchases.Count; i++)
        {
            ConfirmPurchase(mPurchases[i]);
        }
    }

    private void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        GetTokensManager.ReportProcessingPurchase();
        ConfirmPurchase(purchase);
    }

    private void OnPurchaseFailed(string error)
    {
        GetTokensManager.SetMessage(PeldevioLanguageManager.Get("ERROR_GOOGLE_SERVER") + " " + error);
        GetTokensManager.DelayedViewProducts(5);
    }

    private void ConfirmPurchase(GooglePurchase purchase)
    {
        var request = new ConfirmationRequest(purchase);
        mConfirmationRequests.Add(request);
        request.Execute();
    }

    private void OnConsumePurchaseSuceeded(GooglePurchase purchase)
    {
        // Removes only the first request with the consumed order ID; a request whose consumption
        // failed stays listed for RetryConfirmations.
        for(int i = 0; i < mConfirmationRequests.Count; i++)
        {
            if(mConfirmationRequests[i].OrderID == purchase.orderId)
            {
                mConfirmationRequests.RemoveAt(i);
                break;
            }
        }
    }

    private void OnConsumePurchaseFailed(string error)
    {
        ICInAppPurchase.SetRetryFlag();
        
    }

    /// <summary>
    /// Re-executes every request still in the list, whatever step it failed at.
    /// </summary>
    public void RetryConfirmations()
    {
        for(int i = 0; i < mConfirmationRequests.Count; i++)
        {
            mConfirmationRequests[i].Execute();
        }
    }
}
