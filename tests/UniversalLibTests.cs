/*
 * Exercises the shared library types on their own: PlayerProgress XML round-trips and CopyFrom,
 * both AesEncryptor schemes, AlphanumComparator ordering, per-platform IngamePrices saved through
 * a serializer the caller supplies, and the Utils, BinarySerializer and RpcCall helpers. Each test
 * builds its own values, except the price test, which replaces the static
 * IngamePrices.PlatformsPrices map and so changes state that any other user of that map would see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using UniversalLib;
using UniversalLib.Messages;
using Xunit;

public class UniversalLibTests
{
    [Fact]
    public void ProgressSavedToXmlLoadsBackWithEveryPart()
    {
        var progress = new PlayerProgress("player-3");
        // Score is never set directly, yet it reads 70 after the reload, so it follows from this
        // single level entry's score.
        progress.Progress["city_level_2"] = new LevelProgressData("city_level_2", 70, false, false);
        progress.SilverAmount = 900;
        progress.CustomizeationShopItems.SetItem(ItemType.Pet, IngameCurrencyPurchase.GirlAccessoryNinjaRacoon);
        progress.RestoredProducts.Add(ProductType.SkillSlot4);
        progress.SelectedSkillsModifiable.Add("KiStrikes");

        var loaded = PlayerProgress.DeserializeXml(progress.SerializeXml());

        Assert.Equal("player-3", loaded.PlayerId);
        Assert.Equal(70, loaded.Score);
        Assert.Equal(900, loaded.SilverAmount);
        Assert.Equal(IngameCurrencyPurchase.GirlAccessoryNinjaRacoon, loaded.CustomizeationShopItems.GetItem(ItemType.Pet));
        Assert.Contains(ProductType.SkillSlot4, loaded.RestoredProducts);
        Assert.Equal(new[] { "KiStrikes" }, loaded.SelectedSkillsModifiable);
    }

    [Fact]
    public void CopyFromSharesStateAndKeepsMaskedValuesReadable()
    {
        var source = new PlayerProgress();
        source.GoldAmount = 12;
        // After the consumables are masked, GoldAmount still reads 12 through its getter, both
        // here and on the copy.
        source.TryEncryptConsumables();
        // GameRated is set after masking, and the copy does not carry it over.
        source.GameRated = true;

        var copy = new PlayerProgress();
        copy.CopyFrom(source);

        Assert.Equal(12, copy.GoldAmount);
        // Assert.Same shows that CopyFrom shares the consumables dictionary instead of copying it,
        // so a change through either object is seen by both.
        Assert.Same(source.ConsumablesAmountKeyValuePairs, copy.ConsumablesAmountKeyValuePairs);
        Assert.False(copy.GameRated);
        copy.TryDecryptConsumables();
        Assert.Equal(12, copy.GoldAmount);
        // Decrypting through the copy leaves GoldAmount at 12 and resets EncryptionKey to 0.
        Assert.Equal(0, copy.EncryptionKey);
    }

    [Fact]
    public void AesEncryptsWithBothSchemes()
    {
        Assert.Equal("level data", AesEncryptor.Decrypt(AesEncryptor.Encrypt("level data", "salt-0001"), "salt-0001"));
        var bytes = new byte[] { 1, 2, 3, 250 };
        Assert.Equal(bytes, AesEncryptor.DecryptBytes(AesEncryptor.EncryptBytes(bytes, "salt-0001"), "salt-0001"));

        // Cyrillic input checks that non-ASCII text survives the CS scheme, and the last assertion
        // shows that the salt changes the ciphertext.
        var cs = AesEncryptor.EncryptCS("прогресс", "salt");
        Assert.NotEqual("прогресс", cs);
        Assert.Equal("прогресс", AesEncryptor.DecryptCS(cs, "salt"));
        Assert.NotEqual(cs, AesEncryptor.EncryptCS("прогресс", "other"));
    }

    [Fact]
    public void AlphanumComparatorOrdersNumbersByValue()
    {
        // Digit runs compare by value, so level_2 sorts before level_10, and level_1 sorts before
        // level_1a.
        var names = new List<string> { "level_10", "level_2", "gate_1", "level_1a", "level_1" };
        names.Sort(new AlphanumComparator());

        Assert.Equal(new[] { "gate_1", "level_1", "level_1a", "level_2", "level_10" }, names);
        // A null left operand compares as smaller than any string.
        Assert.Equal(-1, new AlphanumComparator().Compare(null, "a"));
    }

    /// <summary>
    /// A text-only ISerializer. IncludeFields makes System.Text.Json write public fields, which it
    /// skips by default, and the byte methods throw, so the test shows that Save and Load use only
    /// the text methods.
    /// </summary>
    class JsonTextSerializer : ISerializer
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        public T DeserializeText<T>(string text) => JsonSerializer.Deserialize<T>(text, Options);
        public string SerializeText<T>(T obj) => JsonSerializer.Serialize(obj, Options);
        public T DeserializeBytes<T>(byte[] data) => throw new NotSupportedException();
        public byte[] SerializeToBytes<T>(T obj) => throw new NotSupportedException();
    }

    [Fact]
    public void PricesArePerPlatformAndSaveThroughTheCallersSerializer()
    {
        var android = new IngamePrices { Prices = new Dictionary<IngameCurrencyPurchase, Price> { { IngameCurrencyPurchase.GoldPack1, new Price(5, ConsumableType.Real) } } };
        // Only Android is registered; the other platforms have no entry of their own.
        IngamePrices.PlatformsPrices = new Dictionary<RpcMessage.Platform, IngamePrices> { { RpcMessage.Platform.Android, android } };

        // An unregistered platform resolves to the Android prices, and the next assertion shows
        // that the lookup also stores them under Steam.
        Assert.Same(android, IngamePrices.GetForPlatform(RpcMessage.Platform.Steam));
        Assert.Same(android, IngamePrices.PlatformsPrices[RpcMessage.Platform.Steam]);

        var serializer = new JsonTextSerializer();
        // The Steam entry added by the lookup is removed, so only the Android entry is saved.
        IngamePrices.PlatformsPrices.Remove(RpcMessage.Platform.Steam);
        IngamePrices.Load(IngamePrices.Save(serializer), serializer);
        // IOS has no entry either, so Current resolves to the reloaded Android prices and
        // GoldPack1 still costs 5.
        IngamePrices.SetCurrent(RpcMessage.Platform.IOS);
        Assert.Equal(5, IngamePrices.Current.Prices[IngameCurrencyPurchase.GoldPack1].Value);

        IngamePrices.PlatformsPrices = new Dictionary<RpcMessage.Platform, IngamePrices>();
        // With an empty map, GetForPlatform still returns an object, and its Prices is null.
        Assert.Null(IngamePrices.GetForPlatform(RpcMessage.Platform.IOS).Prices);
    }

    [Fact]
    public void UtilsPackAndRpcArgumentsKeepTheirType()
    {
        var level = new LevelProgressData("boss_level_10", 9, true, true);
        Assert.True(Utils.DeserializeXml<LevelProgressData>(Encoding.UTF8.GetBytes(Utils.SerializeXml(level))).IsBossLevel);
        var serializer = new BinarySerializer();
        Assert.Equal(9, serializer.DeserializeBytes<LevelProgressData>(serializer.SerializeToBytes(level)).Score);
        var data = Encoding.UTF8.GetBytes("gzip me gzip me gzip me");
        Assert.Equal(data, Utils.DecompressGzip(Utils.CompressGzip(data)));

        // Each argument is wrapped together with its runtime type, and ToString prints every one
        // as "value : full type name" followed by the call ID.
        var call = new RpcCall("Buy", null, new object[] { ProductType.RemoveAds, 4L });
        Assert.Equal(ProductType.RemoveAds, call.Args[0].Arg);
        Assert.Equal(4L, call.Args[1].Arg);
        Assert.StartsWith("{ Buy({ RemoveAds : UniversalLib.ProductType }, { 4 : System.Int64 }); ID ", call.ToString());
        // An enum from the other ItemType namespace is also kept as its own type.
        Assert.Equal(FatalFightUniversalLib.ItemType.Hat, new RpcCall("Equip", null, new object[] { FatalFightUniversalLib.ItemType.Hat }).Args[0].Arg);
    }
}
