// Stand-in for the Prime31 Google In-App Billing plug-in. It answers unpaid: billing is supported,
// the inventory holds no purchases and a purchase fails, unless a test itself gives the store an
// owned purchase, a price, or approves purchases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class GooglePurchase
{
    public string productId;
    public string orderId;
    public string purchaseToken;
    public string originalJson;
    public string signature;
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
    public long priceAmountMicros;
    public string priceCurrencyCode;
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
    internal static void PurchaseSucceeded(GooglePurchase p) { purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature); purchaseSucceededEvent?.Invoke(p); }
    internal static void PurchaseFailed(string message, int code) { purchaseFailedEvent?.Invoke(message, code); }
    internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
    internal static void ConsumeFailed(string message) { consumePurchaseFailedEvent?.Invoke(message); }
}

public static class GoogleIAB
{
    /// <summary>Products the store has priced; empty unless a test adds one.</summary>
    public static readonly Dictionary<string, GoogleSkuInfo> PricedProducts = new Dictionary<string, GoogleSkuInfo>();

    /// <summary>Purchases the store holds for the player; empty unless a test adds one.</summary>
    public static readonly List<GooglePurchase> OwnedPurchases = new List<GooglePurchase>();

    /// <summary>False: every purchase fails as unpaid. Only a test sets it.</summary>
    public static bool ApprovePurchases;

    /// <summary>The product ids of the last inventory query.</summary>
    public static string[] QueriedProductIds { get; private set; }

    static readonly RSA StoreKey = RSA.Create(2048);

    public static void enableLogging(bool enable)
    {
    }

    public static void init(string publicKey)
    {
        GoogleIABManager.BillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        QueriedProductIds = skus;
        GoogleIABManager.QueryInventorySucceeded(OwnedPurchases.Where(p => skus.Contains(p.productId)).ToList(),
            PricedProducts.Values.Where(s => skus.Contains(s.productId)).ToList());
    }

    public static void purchaseProduct(string sku)
    {
        if (!ApprovePurchases)
        {
            GoogleIABManager.PurchaseFailed("Purchase not paid", 6);
            return;
        }
        var purchase = Purchase(sku);
        OwnedPurchases.Add(purchase);
        GoogleIABManager.PurchaseSucceeded(purchase);
    }

    public static void consumeProduct(string sku)
    {
        var purchase = OwnedPurchases.FirstOrDefault(p => p.productId == sku);
        if (purchase == null)
        {
            GoogleIABManager.ConsumeFailed("Item not owned");
            return;
        }
        OwnedPurchases.Remove(purchase);
        GoogleIABManager.ConsumeSucceeded(purchase);
    }

    /// <summary>
    /// A purchase record as the store makes it, signed with the store's own key.
    /// </summary>
    public static GooglePurchase Purchase(string sku)
    {
        var orderId = "GPA.0000-" + (OwnedPurchases.Count + 1);
        var token = Guid.NewGuid().ToString("N");
        var json = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + sku + "\",\"purchaseToken\":\"" + token + "\"}";
        var signature = Convert.ToBase64String(StoreKey.SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        return new GooglePurchase { productId = sku, orderId = orderId, purchaseToken = token, originalJson = json, signature = signature };
    }
}
