// Stand-in for Google Play billing of the Android Native plug-in (AndroidInAppPurchaseManager,
// AndroidInventory, BillingResult, GoogleProductTemplate, GooglePurchaseTemplate): the service is not
// rebuilt, so this is a plain stand-in. The store connects (no licence check is made, the key is not
// used) and lists each added SKU at a price text; a purchase answers UNPAID (a failed result). Only a
// test's own call to SetPaidForTest(true) makes purchases succeed; nothing else sets it.
using System;
using System.Collections.Generic;

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string price { get; set; }
}

public class BillingResult
{
    public bool isSuccess { get; private set; }
    public GooglePurchaseTemplate purchase { get; private set; }
    public string message { get; private set; }

    internal BillingResult(bool isSuccess, string sku, string message)
    {
        this.isSuccess = isSuccess;
        this.purchase = new GooglePurchaseTemplate { SKU = sku };
        this.message = message;
    }
}

public class AndroidInventory
{
    private readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
    private readonly HashSet<string> purchased = new HashSet<string>();

    public bool IsProductPurchased(string SKU)
    {
        return purchased.Contains(SKU);
    }

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        GoogleProductTemplate product;
        return products.TryGetValue(SKU, out product) ? product : null;
    }

    internal void AddProduct(string SKU, GoogleProductTemplate product)
    {
        products[SKU] = product;
    }

    internal void SetPurchased(string SKU, bool isPurchased)
    {
        if (isPurchased)
        {
            purchased.Add(SKU);
        }
        else
        {
            purchased.Remove(SKU);
        }
    }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    private const string PriceText = "$0.99";

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    private static bool paidForTest;

    private readonly List<string> skus = new List<string>();
    private readonly AndroidInventory _inventory = new AndroidInventory();

    public AndroidInventory inventory
    {
        get { return _inventory; }
    }

    // Test hook: only a test calls this. While true, purchases succeed; it stays set until the test
    // sets it back to false.
    public static void SetPaidForTest(bool paid)
    {
        paidForTest = paid;
    }

    public void addProduct(string SKU)
    {
        if (!skus.Contains(SKU))
        {
            skus.Add(SKU);
        }
    }

    public void loadStore(string base64EncodedPublicKey)
    {
        StandInEvents.Print("Billing", "store connected (no licence check)");
        StandInEvents.Raise(ActionBillingSetupFinished, new BillingResult(true, null, "Setup successful."));
    }

    public void retrieveProducDetails()
    {
        foreach (string sku in skus)
        {
            _inventory.AddProduct(sku, new GoogleProductTemplate { price = PriceText });
        }
        StandInEvents.Print("Billing", "product details: " + string.Join(", ", skus) + " at " + PriceText);
        StandInEvents.Raise(ActionRetrieveProducsFinished, new BillingResult(true, null, "Inventory refresh done."));
    }

    public void purchase(string SKU)
    {
        if (!paidForTest)
        {
            StandInEvents.Print("Billing", "purchase " + SKU + ": not paid (the stand-in takes no payment)");
            StandInEvents.Raise(ActionProductPurchased, new BillingResult(false, SKU, "Purchase not paid."));
            return;
        }
        _inventory.SetPurchased(SKU, true);
        StandInEvents.Print("Billing", "purchase " + SKU + ": paid (set by a test)");
        StandInEvents.Raise(ActionProductPurchased, new BillingResult(true, SKU, "Purchase successful."));
    }

    public void consume(string SKU)
    {
        if (!_inventory.IsProductPurchased(SKU))
        {
            StandInEvents.Print("Billing", "consume " + SKU + ": not owned, nothing consumed");
            StandInEvents.Raise(ActionProductConsumed, new BillingResult(false, SKU, "Item not owned."));
            return;
        }
        _inventory.SetPurchased(SKU, false);
        StandInEvents.Print("Billing", "consume " + SKU + ": consumed");
        StandInEvents.Raise(ActionProductConsumed, new BillingResult(true, SKU, "Consume successful."));
    }
}
