using System;
using System.Linq;
using FatalFightUniversalLib;

/// <summary>
/// The game's entry to the store: it creates the platform billing controller and hands calls to it.
/// </summary>
public class BillingController
{
    private static BillingController _instance;
    private IPlatformBillingController _platformBillingController;

    public static BillingController Instance
    {
        get { return _instance ?? (_instance = new BillingController()); }
    }

    /// <summary>
    /// Packs of lives, gold and silver, donations and a gate pass are bought again and again, so
    /// they are consumed; skills, skill slots, gates and ad removal are kept.
    /// </summary>
    public static bool IsConsummableProduct(ProductType productType)
    {
        var name = productType.ToString();
        return name.StartsWith("LivePack") || name.StartsWith("GoldPack") || name.StartsWith("SilverPack") ||
               name.StartsWith("Donate") || productType == ProductType.PassTheGate;
    }

    /// <summary>
    /// True once the store holds a verified purchase that has not been consumed.
    /// </summary>
    public bool HasCompletePurchases
    {
        get
        {
            return _platformBillingController != null &&
                   _platformBillingController.NonConsumedPurchases.Any(x => x.PurchaseResult == PurchaseResultBase.PurchaseResultType.Complete);
        }
    }

    public void TryInitPlatformBillingController(Action<bool> result)
    {
        if (_platformBillingController == null)
        {
            _platformBillingController = new AndroidBillingController();
        }

        _platformBillingController.Init(result);
    }

    public string GetProductPriceForCurrentReginon(ProductType productType)
    {
        return _platformBillingController == null ? null : _platformBillingController.GetProductPriceForCurrentReginon(productType);
    }
}
