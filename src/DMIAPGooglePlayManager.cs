/*
 * Drives Google Play billing for the single life product: Start registers the SKU, subscribes to
 * purchase and consume events and loads the store one frame later. A successful setup chains into
 * a product-details request, whose success marks the store ready, consumes any leftover owned life
 * and caches its price in DMDataManager. Purchases are consumed first, and only a successful
 * consume reports Life_1 to DMIAPManager, so granting happens on consumption. isInitSuccess gates
 * Buy and GetLocalizedPrice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DMIAPGooglePlayManager : MonoBehaviour 
{
    const string Life_1 = "life_01";

    /// <summary>
    /// Set true only after product details load; until then Buy shows an error and prices come back
    /// null.
    /// </summary>
    bool isInitSuccess = false;

	void Start () 
    {        
        SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct( Life_1);

        AndroidInAppPurchaseManager.ActionBillingSetupFinished   += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductPurchased       += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed        += OnProductConsumed;
        
        StartCoroutine(EnuLoadStore());
	}


    IEnumerator EnuLoadStore() 
    {
        yield return new WaitForEndOfFrame();
        SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		yield break;
    }
                
    void OnBillingConnected(BillingResult result) 
    {
        // Each setup handler unsubscribes itself first, so it runs once per subscription.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.isSuccess) 
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
        } 
    }

    void OnRetrieveProductsFinished(BillingResult result) 
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
        
        if (result.isSuccess) 
        {
            // Must be set before the price loop below, since GetLocalizedPrice returns null while
            // it is false.
            isInitSuccess = true;
            
            // A life still owned from an earlier purchase is consumed here; consume results are
            // handled by OnProductConsumed, subscribed in Start.
            if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased( Life_1)) 
            {
                SA_Singleton<AndroidInAppPurchaseManager>.instance.consume( Life_1);
            }            

            string localizedPrice = null;
            // Walks the enum range from Life_1 to Life_1, which is a single pass; when no price is
            // available nothing is stored.
            for (DMIAPProduct iap = DMIAPProduct.Life_1; iap <= DMIAPProduct.Life_1; iap++)
            {
                localizedPrice = GetLocalizedPrice(iap);
                if (localizedPrice != null)
                {
                    DMDataManager.Instance.SetLocalizedPrice(iap, localizedPrice);
                }
            }            
        } 
        else 
        {
            isInitSuccess = false;
            DMIAPManager.Instance.OnInitializationFailed();
        }        
    } 

    public void Buy(DMIAPProduct iapProduct)
    {
        if (!isInitSuccess) {
            UIAlertPanel.Instance.ShowIAPErrorInit();
            return;
        }

        switch (iapProduct)
        {
            // Only Life_1 maps to a SKU; any other product value matches no case and nothing is
            // bought.
            case DMIAPProduct.Life_1 : SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase( Life_1); break;
        }
    }


    public string GetLocalizedPrice(DMIAPProduct iapProduct)
    {
        if (!isInitSuccess) {
            return null;
        }

        GoogleProductTemplate productDetail;
        string localizedPrice = null; 
        switch (iapProduct)
        {
            case DMIAPProduct.Life_1 : 
                productDetail = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails( Life_1); 
                localizedPrice =  (productDetail != null && productDetail.price != null)? productDetail.price : null;
                break;
        }

        return localizedPrice;
    }    
    
    void OnProductPurchased(BillingResult result) 
    {
        if (result.isSuccess) 
        {
            switch (result.purchase.SKU)
            {                
                // Every successful purchase, whatever its SKU, is consumed; the grant waits for
                // the consume result.
                default : 
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);
                    break;
            }
        } 
        else
        {
            DMIAPManager.Instance.OnTransactionFailed("The purchase was not completed.");
        }
    }   
        
    void OnProductConsumed(BillingResult result) 
    {
        if (result.isSuccess) 
        {
            switch (result.purchase.SKU)
            {
                case Life_1 : DMIAPManager.Instance.OnTransactionCompleted(DMIAPProduct.Life_1); break;

                default :
                    // A consumed SKU other than Life_1 shows a debug alert instead of granting
                    // anything.
                    UIAlertPanel.Instance.Show("Debug Error !", "Unknown iAP product : " + result.purchase.SKU, true, true); 
                    break;
            }
        } 
        else
        {
            DMIAPManager.Instance.OnTransactionFailed("The purchase could not be consumed.");
        }
    }        
}
