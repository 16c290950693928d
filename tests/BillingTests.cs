/*
 * Checks the Android billing path against GoogleIAB, whose static state the tests set to decide
 * whether purchases are approved, which purchases are owned and which products carry a price.
 * xUnit builds a new BillingTests for each test, so the constructor resets EngineHost and that
 * state before every test and Dispose clears it again after, keeping one test's purchases out of
 * the next. The helpers pass a callback that stores the answer and read it straight away, so they
 * rely on the controller calling back before the call returns; a null result means no callback
 * came.
 */
using System;
using System.Linq;
using System.Xml;
using FatalFightUniversalLib;
using UnityEngine;
using Xunit;

public class BillingTests : IDisposable
{
    public BillingTests()
    {
        EngineHost.Reset();
        GoogleIAB.ApprovePurchases = false;
        GoogleIAB.OwnedPurchases.Clear();
        GoogleIAB.PricedProducts.Clear();
    }

    public void Dispose()
    {
        GoogleIAB.ApprovePurchases = false;
        GoogleIAB.OwnedPurchases.Clear();
        GoogleIAB.PricedProducts.Clear();
    }

    /// <summary>
    /// The nullable flag tells a callback that never ran (null) from one that reported failure
    /// (false); Assert.True fails on both.
    /// </summary>
    static AndroidBillingController InitedStore()
    {
        var store = new AndroidBillingController();
        bool? inited = null;
        store.Init(ok => inited = ok);
        Assert.True(inited);
        return store;
    }

    static PurchaseResultBase Buy(AndroidBillingController store, ProductType product)
    {
        PurchaseResultBase result = null;
        store.PurchaseProduct(product, r => result = r);
        return result;
    }

    static PurchaseResultBase Consume(AndroidBillingController store, ProductType product)
    {
        PurchaseResultBase result = null;
        store.ConsumeProduct(product, r => result = r);
        return result;
    }

    /// <summary>
    /// Every ProductType except None, in the order Enum.GetValues gives, which is by underlying
    /// value.
    /// </summary>
    static readonly ProductType[] Products = Enum.GetValues(typeof(ProductType)).Cast<ProductType>().Where(p => p != ProductType.None).ToArray();

    [Fact]
    public void BillingControllerInitialisesTheStoreForEveryProduct()
    {
        bool? inited = null;
        BillingController.Instance.TryInitPlatformBillingController(ok => inited = ok);

        Assert.True(inited);
        // Initialisation queries GoogleIAB for every product id at once, and the sequence
        // comparison also demands the Products order.
        Assert.Equal(Products.Select(AndroidBillingController.GetProductId), GoogleIAB.QueriedProductIds);
        Assert.False(BillingController.Instance.HasCompletePurchases);
        // No price was registered, so the lookup gives null rather than an empty string.
        Assert.Null(BillingController.Instance.GetProductPriceForCurrentReginon(ProductType.GoldPack1));
    }

    [Fact]
    public void ProductIdsAndTypesMapBothWays()
    {
        // A round trip for each product plus distinct ids make GetProductId and GetProductType
        // inverse on every real product.
        Assert.All(Products, p => Assert.Equal(p, AndroidBillingController.GetProductType(AndroidBillingController.GetProductId(p))));
        Assert.Equal(Products.Length, Products.Select(AndroidBillingController.GetProductId).Distinct().Count());
        Assert.Equal("android.fatal_fight.live_pack_1_managed", AndroidBillingController.GetProductId(ProductType.LivePack1));
        Assert.Null(AndroidBillingController.GetProductId(ProductType.None));
        Assert.Equal(ProductType.None, AndroidBillingController.GetProductType("android.fatal_fight.unknown"));
    }

    [Fact]
    public void PurchasesFailUnpaidAndAnUnverifiableOneIsInvalid()
    {
        // A store never initialised gives no answer at all, and neither does an initialised store
        // asked for None: the callback does not run and the result stays null.
        Assert.Null(Buy(new AndroidBillingController(), ProductType.GoldPack1));
        var store = InitedStore();
        Assert.Null(Buy(store, ProductType.None));

        // The constructor leaves purchases declined, so a real product comes back Failed.
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Failed, Buy(store, ProductType.GoldPack1).PurchaseResult);

        GoogleIAB.ApprovePurchases = true;
        // Once approved, the purchase still fails the signature check that the last line confirms
        // through CryptUtils, so it is Invalid and is not kept among the non-consumed purchases.
        var result = Buy(store, ProductType.RemoveAds);
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Invalid, result.PurchaseResult);
        Assert.Equal(ProductType.RemoveAds, result.ProductType);
        Assert.Empty(store.NonConsumedPurchases);

        GoogleIAB.OwnedPurchases.Add(GoogleIAB.Purchase("android.fatal_fight.remove_ads"));
        // The test expects a fresh store, initialised while remove_ads is owned, to restore
        // nothing.
        Assert.Empty(InitedStore().RestoredProducts);
        Assert.False(CryptUtils.IsValidPurchase(result.OriginalJSON, result.Signature));
    }

    [Fact]
    public void ConsumingAnswersByProductKind()
    {
        var store = InitedStore();
        // Live packs and PassTheGate count as consumable; skills do not.
        Assert.True(BillingController.IsConsummableProduct(ProductType.LivePack2));
        Assert.True(BillingController.IsConsummableProduct(ProductType.PassTheGate));
        Assert.False(BillingController.IsConsummableProduct(ProductType.SkillTornado));

        // Consuming a non-consumable answers Complete even though nothing is owned, while a
        // consumable that is not owned answers Failed.
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Complete, Consume(store, ProductType.RemoveAds).PurchaseResult);
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Failed, Consume(store, ProductType.GoldPack2).PurchaseResult);
        PurchaseResultBase unknown = null;
        // forceConsume does not get past an unknown product: None still answers Failed.
        store.ConsumeProduct(ProductType.None, r => unknown = r, forceConsume: true);
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Failed, unknown.PurchaseResult);

        // Once gold_pack2 is owned, consuming it completes for that product and takes it out of
        // OwnedPurchases.
        GoogleIAB.OwnedPurchases.Add(GoogleIAB.Purchase("android.fatal_fight.gold_pack2"));
        var consumed = Consume(store, ProductType.GoldPack2);
        Assert.Equal(PurchaseResultBase.PurchaseResultType.Complete, consumed.PurchaseResult);
        Assert.Equal(ProductType.GoldPack2, consumed.ProductType);
        Assert.Empty(GoogleIAB.OwnedPurchases);
    }

    [Fact]
    public void PricesShowInTheStoresCurrency()
    {
        // The four records cover roubles, dollars and euros with micros and a currency code, plus
        // one with neither micros nor code; GoldPack5 gets no record.
        GoogleIAB.PricedProducts["android.fatal_fight.gold_pack1"] = new GoogleSkuInfo { productId = "android.fatal_fight.gold_pack1", price = "99,00 руб.", priceAmountMicros = 99000000, priceCurrencyCode = "rub" };
        GoogleIAB.PricedProducts["android.fatal_fight.gold_pack2"] = new GoogleSkuInfo { productId = "android.fatal_fight.gold_pack2", price = "$1.99", priceAmountMicros = 1990000, priceCurrencyCode = "USD" };
        GoogleIAB.PricedProducts["android.fatal_fight.gold_pack3"] = new GoogleSkuInfo { productId = "android.fatal_fight.gold_pack3", price = "2,49 €", priceAmountMicros = 2490000, priceCurrencyCode = "EUR" };
        GoogleIAB.PricedProducts["android.fatal_fight.gold_pack4"] = new GoogleSkuInfo { productId = "android.fatal_fight.gold_pack4", price = "5 zł" };
        var store = InitedStore();

        // Roubles are rebuilt from micros, 99000000 / 1000000 = 99 printed as 99.00 with a dot,
        // with the sign after in brackets; dollars keep the store text with the sign moved into
        // brackets in front; euros and a record without a currency keep the store text as it came;
        // an unpriced product gives null.
        Assert.Equal("99.00[₽]", store.GetProductPriceForCurrentReginon(ProductType.GoldPack1));
        Assert.Equal("[$]1.99", store.GetProductPriceForCurrentReginon(ProductType.GoldPack2));
        Assert.Equal("2,49 €", store.GetProductPriceForCurrentReginon(ProductType.GoldPack3));
        Assert.Equal("5 zł", store.GetProductPriceForCurrentReginon(ProductType.GoldPack4));
        Assert.Null(store.GetProductPriceForCurrentReginon(ProductType.GoldPack5));

        // GetPrice takes the amount from micros, 1990000 / 1000000 = 1.99, and the currency code
        // as given, and answers false for a product with no record.
        Assert.True(store.GetPrice(ProductType.GoldPack2, out var price, out var currency));
        Assert.Equal(1.99f, price);
        Assert.Equal("USD", currency);
        Assert.False(store.GetPrice(ProductType.GoldPack5, out price, out currency));
    }

    [Fact]
    public void PurchaseResultSavesToXmlLoadsBackAndClones()
    {
        // Arguments in order: result, product, order id, signature, token, original JSON.
        var result = new AndroidPurchaseResult(PurchaseResultBase.PurchaseResultType.Complete, ProductType.SkillFrostRay, "order-1", "sig", "token-1", "{}");
        var document = new XmlDocument();
        var node = result.Serialize(document);

        var loaded = new AndroidPurchaseResult();
        Assert.True(loaded.Deserialize(node));
        Assert.Equal(new[] { "SkillFrostRay", "order-1", "sig", "token-1" }, new[] { loaded.ProductType.ToString(), loaded.OrderId, loaded.Signature, loaded.Token });
        // The original JSON is not written to XML, so it loads back as null, and without a
        // document Serialize gives null.
        Assert.Null(loaded.OriginalJSON);
        Assert.Null(result.Serialize(null));

        // A clone is a separate object with the same hash and keeps the original JSON that the XML
        // form drops.
        var clone = result.Clone();
        Assert.NotSame(result, clone);
        Assert.Equal(result.GetHashCode(), clone.GetHashCode());
        Assert.Equal("{}", clone.OriginalJSON);

        // Each of these makes Deserialize answer false: a missing Token attribute, a product name
        // the enum lacks, and an element of another name; the unknown product leaves the target
        // untouched, with OrderId still null.
        node.Attributes.RemoveNamedItem("Token");
        Assert.False(new AndroidPurchaseResult().Deserialize(node));
        var unknown = (XmlElement)result.Serialize(document);
        unknown.SetAttribute("ProductType", "NoSuchProduct");
        var untouched = new AndroidPurchaseResult();
        Assert.False(untouched.Deserialize(unknown));
        Assert.Null(untouched.OrderId);
        Assert.False(new AndroidPurchaseResult().Deserialize(document.CreateElement("Other")));
    }
}
