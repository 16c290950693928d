/*
 * Connects the game's platform-neutral billing interface to the GoogleIAB plugin. Each public call
 * starts an asynchronous store operation and saves the caller's callback, and the GoogleIABManager
 * events hooked in the constructor finish that operation later. Init passes Key to GoogleIAB.init,
 * and billing support then triggers an inventory query for every mapped product. Only the
 * inventory reply, whether it succeeds or fails, sets IsInited and answers the Init callback.
 * Purchases whose signature passes CryptUtils.IsValidPurchase are kept as unconsumed purchases,
 * and a successful consume removes them again. Two switch tables map product enums to store ids
 * and back, and the cached sku data from the inventory reply feeds the price lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FatalFightUniversalLib;

public class AndroidBillingController : IPlatformBillingController
{
    /// <summary>
    /// Handed unchanged to GoogleIAB.init in Init.
    /// </summary>
    public const string Key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

    /// <summary>
    /// Pending Init callback, set by Init and cleared by whichever of the billing-not-supported or
    /// inventory handlers fires.
    /// </summary>
    private Action<bool> _initCallback;
    /// <summary>
    /// There is one slot per operation kind, so calling PurchaseProduct again before the store
    /// answers replaces the earlier callback, and the earlier caller is never answered.
    /// </summary>
    private Action<PurchaseResultBase> _purchaseProductCallback;
    /// <summary>
    /// Filled from the inventory query and by successful purchases, and trimmed by successful
    /// consumes.
    /// </summary>
    private List<PurchaseResultBase> _nonConsumedPurchases = new List<PurchaseResultBase>();
    private List<GoogleSkuInfo> _googleSkuInfos;
    /// <summary>
    /// Single pending consume callback, with the same one-slot rule as _purchaseProductCallback.
    /// </summary>
    private Action<PurchaseResultBase> _consumeProductCallback;

    /// <summary>
    /// The handlers are attached to static plugin events, so the events keep this instance
    /// reachable and every instance reacts to every store reply.
    /// </summary>
    public AndroidBillingController()
    {
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerification;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailed;
    }

    /// <summary>
    /// Exposes the live list itself, not a copy, so callers see later additions and removals.
    /// </summary>
    public IEnumerable<PurchaseResultBase> NonConsumedPurchases
    {
        get { return _nonConsumedPurchases; }
    }

    /// <summary>
    /// Lazily projects the current list, so it is re-evaluated each time it is enumerated.
    /// </summary>
    public IEnumerable<ProductType> RestoredProducts
    {
        get { return _nonConsumedPurchases.Select(x => x.ProductType); }
    }

    public bool IsInited { get; private set; }

    /// <summary>
    /// Calls after a completed initialization answer true at once; otherwise the answer arrives
    /// later from OnBillingNotSupported, QueryInventorySucceeded or QueryInventoryFailed.
    /// </summary>
    public void Init(Action<bool> result)
    {
        if (IsInited)
        {
            GameObjectUtility.UseCallback(result, true);
            return;
        }

        _initCallback = result;
        // Plugin logging is switched on only when running in the Unity editor.
        GoogleIAB.enableLogging(UnityEngine.Application.isEditor);
        GoogleIAB.init(Key);
    }

    /// <summary>
    /// The result arrives later through PurchaseSucceeded or PurchaseFailed; an unmapped product or
    /// an uninitialized controller is answered at once with a default result.
    /// </summary>
    public void PurchaseProduct(ProductType productType, Action<PurchaseResultBase> result)
    {
        var productId = GetProductId(productType);
        if (string.IsNullOrEmpty(productId) || !IsInited)
        {
            GameObjectUtility.UseCallback(result, default(PurchaseResultBase));
            return;
        }

        _purchaseProductCallback = result;
        GoogleIAB.purchaseProduct(productId);
    }

    /// <summary>
    /// Non-consumable products are not sent to the store unless forceConsume is set; the caller
    /// still gets a Complete result so it can proceed as if consumed.
    /// </summary>
    public void ConsumeProduct(ProductType productType, Action<PurchaseResultBase> result, bool forceConsume = false)
    {
        if (!BillingController.IsConsummableProduct(productType) && !forceConsume)
        {
            var res = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Complete, productType, string.Empty, string.Empty,
                                                string.Empty, string.Empty, false);
            GameObjectUtility.UseCallback<PurchaseResultBase>(result, res);
            return;
        }

        // Reached for consumable or forced products; a missing id or uninitialized state yields
        // Failed without touching the store.
        var productId = GetProductId(productType);
        if (string.IsNullOrEmpty(productId) || !IsInited)
        {
            var res = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Failed, productType, string.Empty, string.Empty,
                                                string.Empty, string.Empty, false);
            GameObjectUtility.UseCallback<PurchaseResultBase>(result, res);
            return;
        }

        _consumeProductCallback = result;
        GoogleIAB.consumeProduct(productId);
    }

    /// <summary>
    /// Second step of Init: builds the id list from every ProductType value. ProductType.None and
    /// any value without a case in GetProductId return null ids and are filtered out, so only real
    /// store ids are queried.
    /// </summary>
    private void OnBillingSupported()
    {
        var skuIdArray = Enum.GetValues(typeof (ProductType))
                             .Cast<ProductType>()
                             .Select(x => GetProductId(x))
                             .Where(x => !string.IsNullOrEmpty(x))
                             .ToArray();
        GoogleIAB.queryInventory(skuIdArray);
    }

    /// <summary>
    /// Reports failure to the Init caller; IsInited stays false, so a later Init tries again.
    /// </summary>
    private void OnBillingNotSupported(string message)
    {
        GameObjectUtility.UseCallback(_initCallback, false);
        _initCallback = null;
    }

    /// <summary>
    /// Final step of a successful Init: it caches sku data for the price methods and rebuilds the
    /// unconsumed purchase list before the Init callback runs, so the caller can read
    /// RestoredProducts at once.
    /// </summary>
    private void QueryInventorySucceeded(List<GooglePurchase> googlePurchases, List<GoogleSkuInfo> googleSkuInfos)
    {
        _googleSkuInfos = new List<GoogleSkuInfo>(googleSkuInfos);
        // This clears the old list object, which also empties any enumerable previously handed out
        // by NonConsumedPurchases, before a new list replaces the field.
        _nonConsumedPurchases.Clear();
        IsInited = true;

        // The field is cleared before the callback runs, so a callback that calls Init again finds
        // IsInited true and no stale pending callback.
        var cb = _initCallback;
        _initCallback = null;
        // Only purchases whose originalJson and signature pass CryptUtils.IsValidPurchase are
        // kept; an id unknown to GetProductType becomes ProductType.None.
        _nonConsumedPurchases = googlePurchases.Where(x => CryptUtils.IsValidPurchase(x.originalJson, x.signature))
                                               .Select(x =>
                                               {
                                                   var type = GetProductType(x.productId);
                                                   var res = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Complete,
                                                                                       type, x.orderId, x.signature, x.purchaseToken,
                                                                                       x.originalJson, true);
                                                   return (PurchaseResultBase) res;
                                               })
                                               .ToList();

        GameObjectUtility.UseCallback(cb, true);
    }

    /// <summary>
    /// Initialization still counts as done and is reported as true, but _googleSkuInfos stays null,
    /// so the price lookups return null or false until a later inventory query succeeds.
    /// </summary>
    private void QueryInventoryFailed(string message)
    {
        IsInited = true;
        var cb = _initCallback;
        _initCallback = null;

        GameObjectUtility.UseCallback(cb, true);
    }

    private void PurchaseCompleteAwaitingVerification(string purchaseData, string signature)
    {
        //empty method
    }

    /// <summary>
    /// Thin wrapper over CryptUtils.IsValidPurchase that checks the plugin's raw JSON against its
    /// signature.
    /// </summary>
    private static bool ValidatePurchase(GooglePurchase googlePurchase)
    {
        var valid = CryptUtils.IsValidPurchase(googlePurchase.originalJson, googlePurchase.signature);
        return valid;
    }

    /// <summary>
    /// Answers the pending purchase callback. A purchase that fails signature validation is
    /// reported as Invalid and is not added to the unconsumed list.
    /// </summary>
    private void PurchaseSucceeded(GooglePurchase googlePurchase)
    {
        var productType = GetProductType(googlePurchase.productId);

        // The product type is resolved before validation, so even an Invalid result names the
        // product.
        if (!ValidatePurchase(googlePurchase))
        {
            var invalidResult = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Invalid, productType, googlePurchase.orderId,
                                                          googlePurchase.signature, googlePurchase.purchaseToken,
                                                          googlePurchase.originalJson, true);
            // The callback is copied and the field cleared before invoking, so a callback that
            // starts another purchase does not have its new callback wiped afterwards.
            var invalidCb = _purchaseProductCallback;
            _purchaseProductCallback = null;
            GameObjectUtility.UseCallback<PurchaseResultBase>(invalidCb, invalidResult);
            return;
        }

        var purchaseResultResult = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Complete, productType,
                                                             googlePurchase.orderId, googlePurchase.signature, googlePurchase.purchaseToken,
                                                             googlePurchase.originalJson, true);
        // The purchase is recorded before the callback runs, so the callback already sees it in
        // NonConsumedPurchases.
        _nonConsumedPurchases.Add(purchaseResultResult);

        // Same copy-then-clear order as the invalid branch.
        var cb = _purchaseProductCallback;
        _purchaseProductCallback = null;

        GameObjectUtility.UseCallback<PurchaseResultBase>(cb, purchaseResultResult);
    }

    /// <summary>
    /// The failure carries no product id, so the result uses default(ProductType) and empty
    /// strings.
    /// </summary>
    private void PurchaseFailed(string message, int errorCode)
    {
        // A failure with no pending purchase is ignored, for example one that arrives after the
        // callback was already answered.
        if (_purchaseProductCallback == null)
        {
            return;
        }

        // Error code -1005 is reported as Canceled and any other code as Failed.
        var type = errorCode == -1005
                        ? PurchaseResultBase.PurchaseResultType.Canceled
                        : PurchaseResultBase.PurchaseResultType.Failed;
        var res = new AndroidPurchaseResult(type, default(ProductType), string.Empty, string.Empty, string.Empty, string.Empty,
                                            true);

        var cb = _purchaseProductCallback;
        _purchaseProductCallback = null;

        GameObjectUtility.UseCallback<PurchaseResultBase>(cb, res);
    }

    /// <summary>
    /// Removes every tracked purchase with the same order id, then answers the pending consume
    /// callback with a Complete result built from the consumed purchase.
    /// </summary>
    private void ConsumePurchaseSucceeded(GooglePurchase googlePurchase)
    {
        // Only AndroidPurchaseResult entries can match; other PurchaseResultBase types are left in
        // place.
        _nonConsumedPurchases.RemoveAll(x =>
                                        {
                                            var a = x as AndroidPurchaseResult;
                                            return a != null && a.OrderId == googlePurchase.orderId;
                                        });
        var cb = _consumeProductCallback;
        _consumeProductCallback = null;

        var type = GetProductType(googlePurchase.productId);
        var res = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Complete, type, googlePurchase.orderId,
                                            googlePurchase.signature, googlePurchase.purchaseToken, googlePurchase.originalJson, false);

        GameObjectUtility.UseCallback<PurchaseResultBase>(cb, res);
    }

    /// <summary>
    /// Clears the pending consume callback and reports Failed with default(ProductType), because
    /// the plugin gives only a message here.
    /// </summary>
    private void ConsumePurchaseFailed(string message)
    {
        var cb = _consumeProductCallback;
        _consumeProductCallback = null;

        var res = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Failed, default(ProductType), string.Empty,
                                            string.Empty, string.Empty, string.Empty, false);

        GameObjectUtility.UseCallback<PurchaseResultBase>(cb, res);
    }

    /// <summary>
    /// Returns a display string for the product, or null before any successful inventory query, for
    /// an unmapped product, or when the store returned no sku for it.
    /// </summary>
    public string GetProductPriceForCurrentReginon(ProductType productType)
    {
        var productId = GetProductId(productType);
        if (_googleSkuInfos == null || string.IsNullOrEmpty(productId))
        {
            return null;
        }

        var skuInfo = _googleSkuInfos.FirstOrDefault(x => x.productId == productId);
        return skuInfo == null ? null : ConvertToLocalPrice(skuInfo);
    }

    /// <summary>
    /// Gives the numeric price and currency code, under the same null conditions as
    /// GetProductPriceForCurrentReginon, signalled by false with price 0 and currencyCode null.
    /// </summary>
    public virtual bool GetPrice(ProductType productType, out float price, out string currencyCode)
    {
        var productId = GetProductId(productType);
        price = 0;
        currencyCode = null;
        if (_googleSkuInfos == null || string.IsNullOrEmpty(productId))
        {
            return false;
        }

        var skuInfo = _googleSkuInfos.FirstOrDefault(x => x.productId == productId);
        if (skuInfo == null)
        {
            return false;
        }

        // Micros are millionths of the currency unit, so 1990000 micros gives 1.99.
        price = skuInfo.priceAmountMicros / 1000000f;
        currencyCode = skuInfo.priceCurrencyCode;

        return true;
    }

    /// <summary>
    /// Forward half of the id mapping. Any product added here needs the matching case in
    /// GetProductType, or purchases and inventory entries come back as ProductType.None.
    /// </summary>
    public static string GetProductId(ProductType productType)
    {
        switch (productType)
        {
            case ProductType.LivePack1:
                return "android.fatal_fight.live_pack_1_managed";
            case ProductType.LivePack2:
                return "android.fatal_fight.live_pack_2_managed";
            case ProductType.LivePack3:
                return "android.fatal_fight.live_pack_3_managed";
            case ProductType.LivePack4:
                return "android.fatal_fight.live_pack_4_managed";
            case ProductType.PassTheGate:
                return "android.fatal_fight.pass_gate";
            case ProductType.SkillSlot4:
                return "android.fatal_fight.skill_slot_4_managed";
            case ProductType.SkillSlot5:
                return "android.fatal_fight.skill_slot_5_managed";
            case ProductType.Gate1:
                return "android.fatal_fight.gate1";
            case ProductType.Gate2:
                return "android.fatal_fight.gate2";
            case ProductType.Gate3:
                return "android.fatal_fight.gate3";
            case ProductType.Gate4:
                return "android.fatal_fight.gate4";
            case ProductType.Donate1:
                return "android.fatal_fight.donate_1_managed";
            case ProductType.Donate2:
                return "android.fatal_fight.donate_2_managed";
            case ProductType.Donate3:
                return "android.fatal_fight.donate_3_managed";
            case ProductType.Donate4:
                return "android.fatal_fight.donate_4_managed";
            case ProductType.Donate5:
                return "android.fatal_fight.donate_5_managed";
            case ProductType.SkillFrostRay:
                return "android.fatal_fight.skill_frost_ray";
            case ProductType.SkillHeavenlySword:
                return "android.fatal_fight.skill_heavenly_sword";
            case ProductType.SkillInternalReserves:
                return "android.fatal_fight.skill_internal_reserves";
            case ProductType.SkillKiStrikes:
                return "android.fatal_fight.skill_ki_strikes";
            case ProductType.SkillLesserDeflection:
                return "android.fatal_fight.skill_lesser_deflection";
            case ProductType.SkillRangedMastery:
                return "android.fatal_fight.skill_ranged_mastery";
            case ProductType.SkillWeakness:
                return "android.fatal_fight.skill_weakness";
            case ProductType.SkillWeaponMastery:
                return "android.fatal_fight.skill_weapon_mastery";
            case ProductType.SkillWingsOfThePhoenix:
                return "android.fatal_fight.skill_wings_of_the_phoenix";
            case ProductType.SkillWinterChill:
                return "android.fatal_fight.skill_winter_chill";
            case ProductType.SkillTornado:
                return "android.fatal_fight.skill_tornado";
            case ProductType.SkillEarthQuake:
                return "android.fatal_fight.skill_earth_quake";
            case ProductType.RemoveAds:
                return "android.fatal_fight.remove_ads";
            case ProductType.GoldPack1:
                return "android.fatal_fight.gold_pack1";
            case ProductType.GoldPack2:
                return "android.fatal_fight.gold_pack2";
            case ProductType.GoldPack3:
                return "android.fatal_fight.gold_pack3";
            case ProductType.GoldPack4:
                return "android.fatal_fight.gold_pack4";
            case ProductType.GoldPack5:
                return "android.fatal_fight.gold_pack5";
            case ProductType.SilverPack1:
                return "android.fatal_fight.silver_pack1";
            case ProductType.SilverPack2:
                return "android.fatal_fight.silver_pack2";
            case ProductType.SilverPack3:
                return "android.fatal_fight.silver_pack3";
            case ProductType.SilverPack4:
                return "android.fatal_fight.silver_pack4";
            case ProductType.SilverPack5:
                return "android.fatal_fight.silver_pack5";
        }

        // Products with no case, including ProductType.None, map to null, which callers treat as
        // unavailable.
        return null;
    }

    /// <summary>
    /// Reverse of GetProductId; matching is exact and case-sensitive.
    /// </summary>
    public static ProductType GetProductType(string productType)
    {
        switch (productType)
        {
            case "android.fatal_fight.live_pack_1_managed":
                return ProductType.LivePack1;
            case "android.fatal_fight.live_pack_2_managed":
                return ProductType.LivePack2;
            case "android.fatal_fight.live_pack_3_managed":
                return ProductType.LivePack3;
            case "android.fatal_fight.live_pack_4_managed":
                return ProductType.LivePack4;
            case "android.fatal_fight.pass_gate":
                return ProductType.PassTheGate;
            case "android.fatal_fight.skill_slot_4_managed":
                return ProductType.SkillSlot4;
            case "android.fatal_fight.skill_slot_5_managed":
                return ProductType.SkillSlot5;
            case "android.fatal_fight.gate1":
                return ProductType.Gate1;
            case "android.fatal_fight.gate2":
                return ProductType.Gate2;
            case "android.fatal_fight.gate3":
                return ProductType.Gate3;
            case "android.fatal_fight.gate4":
                return ProductType.Gate4;
            case "android.fatal_fight.donate_1_managed":
                return ProductType.Donate1;
            case "android.fatal_fight.donate_2_managed":
                return ProductType.Donate2;
            case "android.fatal_fight.donate_3_managed":
                return ProductType.Donate3;
            case "android.fatal_fight.donate_4_managed":
                return ProductType.Donate4;
            case "android.fatal_fight.donate_5_managed":
                return ProductType.Donate5;
            case "android.fatal_fight.skill_frost_ray":
                return ProductType.SkillFrostRay;
            case "android.fatal_fight.skill_heavenly_sword":
                return ProductType.SkillHeavenlySword;
            case "android.fatal_fight.skill_internal_reserves":
                return ProductType.SkillInternalReserves;
            case "android.fatal_fight.skill_ki_strikes":
                return ProductType.SkillKiStrikes;
            case "android.fatal_fight.skill_lesser_deflection":
                return ProductType.SkillLesserDeflection;
            case "android.fatal_fight.skill_ranged_mastery":
                return ProductType.SkillRangedMastery;
            case "android.fatal_fight.skill_weakness":
                return ProductType.SkillWeakness;
            case "android.fatal_fight.skill_weapon_mastery":
                return ProductType.SkillWeaponMastery;
            case "android.fatal_fight.skill_wings_of_the_phoenix":
                return ProductType.SkillWingsOfThePhoenix;
            case "android.fatal_fight.skill_winter_chill":
                return ProductType.SkillWinterChill;
            case "android.fatal_fight.skill_tornado":
                return ProductType.SkillTornado;
            case "android.fatal_fight.skill_earth_quake":
                return ProductType.SkillEarthQuake;
            case "android.fatal_fight.remove_ads":
                return ProductType.RemoveAds;

            case "android.fatal_fight.gold_pack1":
                return ProductType.GoldPack1;
            case "android.fatal_fight.gold_pack2":
                return ProductType.GoldPack2;
            case "android.fatal_fight.gold_pack3":
                return ProductType.GoldPack3;
            case "android.fatal_fight.gold_pack4":
                return ProductType.GoldPack4;
            case "android.fatal_fight.gold_pack5":
                return ProductType.GoldPack5;

            case "android.fatal_fight.silver_pack1":
                return ProductType.SilverPack1;
            case "android.fatal_fight.silver_pack2":
                return ProductType.SilverPack2;
            case "android.fatal_fight.silver_pack3":
                return ProductType.SilverPack3;
            case "android.fatal_fight.silver_pack4":
                return ProductType.SilverPack4;
            case "android.fatal_fight.silver_pack5":
                return ProductType.SilverPack5;
        }

        // Unknown store ids fall back to ProductType.None.
        return ProductType.None;
    }

    /// <summary>
    /// Builds a price label from the sku. It uses the plugin's own price string unless the currency
    /// is RUB or USD, which are formatted here from micros with two decimals.
    /// </summary>
    public static string ConvertToLocalPrice(GoogleSkuInfo googleSkuInfo)
    {
        // With no currency code, the micros amount cannot be labelled, so the store-supplied
        // string is returned.
        if (googleSkuInfo.priceCurrencyCode == null)
        {
            return googleSkuInfo.price;
        }

        var price = googleSkuInfo.priceAmountMicros / 1000000f;
        // The currency code is matched case-insensitively through ToUpper. For example, 149000000
        // micros in RUB becomes "149.00[₽]", and 1990000 in USD becomes "[$]1.99". The decimal
        // separator follows the current culture because no format provider is given.
        switch (googleSkuInfo.priceCurrencyCode.ToUpper())
        {
            case "RUB":
                return string.Format("{0:0.00}[₽]", price);
            case "USD":
                return string.Format("[$]{0:0.00}", price);
            default:
                return googleSkuInfo.price;
        }
    }

    /// <summary>
    /// Always reports true without contacting the store; restored purchases come from the inventory
    /// query during Init and are read through RestoredProducts.
    /// </summary>
    public void RestoreProducts(Action<bool> result)
    {
        GameObjectUtility.UseCallback(result, true);
    }
}
