/*
 * Exercises the shared game library: player progress and its XML form, masked consumable counts,
 * skill slots and per-character equipment, shop price tables and CurrencyInfo arithmetic, AES and
 * the serialization helpers, the RPC processor and call arguments, signed chat bulks, leaderboard
 * binary payloads and legacy level nodes. Each test builds its own objects, except Rpcs.Seen, a
 * static list that keeps every session the Add method has received in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using FatalFightUniversalLib;
using FatalFightUniversalLib.Messages;
using ICSharpCode.SharpZipLib.GZip;
using Xunit;

public class FatalFightUniversalLibTests
{
    /// <summary>
    /// Fills one of each part the XML round trip must keep: a level, gold set and silver added, the
    /// Girl with a hat, a restored product and a selected skill; the skill is added after the
    /// switch to Girl, since changing character changes which selection is shown.
    /// </summary>
    static PlayerProgress SampleProgress()
    {
        var progress = new PlayerProgress("player-1");
        progress.Progress["forest_level_10"] = new LevelProgressData("forest_level_10", 300, true, false);
        progress.SetConsumable(ConsumableType.Gold, 40);
        progress.AddConsumable(ConsumableType.Silver, 1200);
        progress.CustomizeationShopItems.SetItem(ItemType.Character, IngameCurrencyPurchase.Girl);
        progress.CustomizeationShopItems.SetItem(ItemType.Hat, IngameCurrencyPurchase.GirlHatBandana);
        progress.RestoredProducts.Add(ProductType.RemoveAds);
        progress.SelectedSkillsModifiable.Add("FrostRay");
        return progress;
    }

    [Fact]
    public void ProgressSavedToXmlLoadsBackWithEveryPart()
    {
        var loaded = PlayerProgress.DeserializeXml(SampleProgress().SerializeXml());

        Assert.Equal("player-1", loaded.PlayerId);
        Assert.Equal(300, loaded.Progress["forest_level_10"].Score);
        // With a single level, the progress-wide score equals that level's 300.
        Assert.Equal(300, loaded.Score);
        Assert.Equal(40, loaded.GoldAmount);
        Assert.Equal(1200, loaded.SilverAmount);
        Assert.Equal(IngameCurrencyPurchase.Girl, loaded.CustomizeationShopItems.GetItem(ItemType.Character));
        Assert.Equal(IngameCurrencyPurchase.GirlHatBandana, loaded.CustomizeationShopItems.GetItem(ItemType.Hat));
        Assert.Contains(ProductType.RemoveAds, loaded.RestoredProducts);
        Assert.Equal(new[] { "FrostRay" }, loaded.SelectedSkillsModifiable);
    }

    [Fact]
    public void MaskedConsumablesReadTheSameAndUnmaskForSaving()
    {
        var progress = SampleProgress();
        // A second TryEncryptConsumables keeps the same key, so values are not masked twice; reads
        // still give the plain 40 while the stored pair holds 40 XOR key, for example 45 with a
        // key of 5.
        progress.TryEncryptConsumables();
        var key = progress.EncryptionKey;
        progress.TryEncryptConsumables();

        Assert.Equal(key, progress.EncryptionKey);
        Assert.Equal(40, progress.GoldAmount);
        Assert.Equal(40 ^ key, progress.ConsumablesAmountKeyValuePairs.Single(kv => kv.Key == ConsumableType.Gold).Value);
        // A consumable added while masked reads back plain, and one never set reads 0.
        progress.AddConsumable(ConsumableType.Amulet, 2);
        Assert.Equal(2, progress.ExtraAmulets);
        Assert.Equal(0, progress.LivesCount);

        // Unmasking before SerializeXml lets a fresh load read plain values with no key.
        progress.TryDecryptConsumables();
        var loaded = PlayerProgress.DeserializeXml(progress.SerializeXml());
        Assert.Equal(40, loaded.GoldAmount);
        Assert.Equal(2, loaded.ExtraAmulets);
    }

    [Fact]
    public void SkillSlotsAndSelectedSkillsFollowTheirRules()
    {
        var progress = new PlayerProgress();
        // Seven requests give only 2 external slots, and the total slot count then sits at
        // MaxSkills.
        for (var i = 0; i < 7; i++)
            progress.AddExternalSkillSlot();
        Assert.Equal(2, progress.ExternalSkillSlots);
        Assert.Equal(PlayerProgressBase.MaxSkills, progress.SkillSlots);

        // The selection belongs to the current character: after switching to Girl the Tornado
        // selection is no longer shown.
        progress.SelectedSkillsModifiable = new List<string> { "Tornado" };
        progress.CustomizeationShopItems.CurrentChatacter = IngameCurrencyPurchase.Girl;
        Assert.Empty(progress.SelectedSkillsModifiable);

        // A Monk entry dated a day ahead with a repeated skill; after FixSelectedSkills the test
        // expects two entries, the Monk's holding Weakness once.
        progress.SelectedSkills.Add(new SelectedSkill { Character = IngameCurrencyPurchase.Monk, LastModificationTime = DateTime.UtcNow.AddDays(1), SelectedSkills = new List<string> { "Weakness", "Weakness" } });
        progress.FixSelectedSkills();
        Assert.Equal(2, progress.SelectedSkills.Count);
        Assert.Equal(new[] { "Weakness" }, progress.SelectedSkills.Single(s => s.Character == IngameCurrencyPurchase.Monk).SelectedSkills);
    }

    [Fact]
    public void EquipmentIsKeptPerCharacter()
    {
        var items = new CustomizationShopItems();
        // Hats start empty; the hat set first belongs to the starting character, so after the
        // switch the Girl shows none.
        Assert.Null(items.GetItem(ItemType.Hat));
        items.SetItem(ItemType.Hat, IngameCurrencyPurchase.MonkHatRedCap);
        items.SetItem(ItemType.Character, IngameCurrencyPurchase.Girl);

        Assert.Null(items.GetItem(ItemType.Hat));
        items.SetItem(ItemType.Hat, IngameCurrencyPurchase.GirlHatBandana);
        // Removing the Girl's hat clears only her slot.
        items.RemoveItem(ItemType.Hat);
        Assert.Null(items.GetItem(ItemType.Hat));

        // Removing the character falls back to the Monk, and the red cap set at the start
        // reappears, so each character keeps its own items.
        items.RemoveItem(ItemType.Character);
        Assert.Equal(IngameCurrencyPurchase.Monk, items.GetItem(ItemType.Character));
        Assert.Equal(IngameCurrencyPurchase.MonkHatRedCap, items.GetItem(ItemType.Hat));
    }

    [Fact]
    public void OldSaveWithoutCharacterListPutsItsItemsOnTheMonk()
    {
        var items = new CustomizationShopItems();
        // An old save fills only the flat list; OnDeserialized moves its items onto the Monk,
        // whose hat then reads back.
        items.EquipedItemsKeyValuePairs.Add(new KeyValuePair<ItemType, IngameCurrencyPurchase>(ItemType.Hat, IngameCurrencyPurchase.SilverHat));
        items.OnDeserialized(default);

        Assert.Equal(IngameCurrencyPurchase.SilverHat, items.GetItem(ItemType.Hat));

        // A save that lists only the Girl: falling back to the Monk finds no entry and gives no
        // hat rather than failing.
        var withoutMonk = new CustomizationShopItems { CurrentChatacter = IngameCurrencyPurchase.Girl };
        withoutMonk.EquipedCharacterItemsKeyValuePairs.Add(new KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>(IngameCurrencyPurchase.Girl, new List<KeyValuePair<ItemType, IngameCurrencyPurchase>>()));
        withoutMonk.OnDeserialized(default);
        withoutMonk.RemoveItem(ItemType.Character);
        Assert.Null(withoutMonk.GetItem(ItemType.Hat));
    }

    [Fact]
    public void ShopTablesPriceAndMapPurchases()
    {
        // GoldPack3 costs 25 of the Real consumable and is also listed in IngamePrices.Products.
        var price = IngamePrices.Prices[IngameCurrencyPurchase.GoldPack3];
        Assert.Equal(25, price.Value);
        Assert.Equal(ConsumableType.Real, price.Type);
        Assert.True(IngamePrices.Products.ContainsKey(IngameCurrencyPurchase.GoldPack3));
        // Some in-game purchases map to store products, GoldMedal to LivePack4, while others such
        // as SkillTreeOfLife map to none.
        Assert.Equal(ProductType.LivePack4, IngamePurchaseToProductTypeMap.Map[IngameCurrencyPurchase.GoldMedal]);
        Assert.False(IngamePurchaseToProductTypeMap.Map.ContainsKey(IngameCurrencyPurchase.SkillTreeOfLife));

        // Worked example: 2 gold + 3 × 1 gold = 5 gold; doubling keeps Gold, and adding Silver to
        // Gold throws ArgumentException.
        var total = new CurrencyInfo(2, CurrencyInfo.Currency.Gold) + 3f * new CurrencyInfo(1, CurrencyInfo.Currency.Gold);
        Assert.Equal(5, total.Value);
        Assert.Equal(CurrencyInfo.Currency.Gold, (total * 2).Type);
        Assert.Throws<ArgumentException>(() => total + new CurrencyInfo(1, CurrencyInfo.Currency.Silver));
    }

    [Fact]
    public void AesEncryptsTextAndBytesPerSalt()
    {
        // The salt changes the cipher text for the same input, and the same salt decrypts it.
        var cipher = AesEncryptor.Encrypt("hello progress", "salt-1234");
        Assert.NotEqual("hello progress", cipher);
        Assert.Equal("hello progress", AesEncryptor.Decrypt(cipher, "salt-1234"));
        Assert.NotEqual(cipher, AesEncryptor.Encrypt("hello progress", "salt-5678"));

        var bytes = Encoding.UTF8.GetBytes("binary payload");
        Assert.Equal(bytes, AesEncryptor.DecryptBytes(AesEncryptor.EncryptBytes(bytes, "salt-1234"), "salt-1234"));

        // Edge cases: empty text encrypts to empty, text that is not a valid cipher decrypts to
        // null, and null bytes encrypt to null.
        Assert.Equal("", AesEncryptor.Encrypt("", "salt-1234"));
        Assert.Null(AesEncryptor.Decrypt("abc", "salt-1234"));
        Assert.Null(AesEncryptor.EncryptBytes(null, "salt-1234"));
    }

    [Fact]
    public void UtilsPackXmlBinaryAndGzip()
    {
        var level = new LevelProgressData("gate_1", 5, false, true);
        // Both Utils routes keep LevelProgressData fields; a BinarySerializer instance round-trips
        // bytes but refuses text with NotSupportedException.
        Assert.Equal(5, Utils.DeserializeXml<LevelProgressData>(Utils.SerializeXml(level)).Score);
        Assert.Equal("gate_1", Utils.DeserializeBinary<LevelProgressData>(Utils.SerializeBinary(level)).LevelName);

        var serializer = new BinarySerializer();
        Assert.True(serializer.DeserializeBytes<LevelProgressData>(serializer.SerializeToBytes(level)).MasteryRewardGiven);
        Assert.Throws<NotSupportedException>(() => serializer.SerializeText(level));

        // 5000 repeated characters must shrink under gzip and come back byte for byte.
        var data = Encoding.UTF8.GetBytes(new string('x', 5000));
        var packed = Utils.CompressGzip(data);
        Assert.True(packed.Length < data.Length);
        Assert.Equal(data, Utils.DecompressGzip(packed));
    }

    /// <summary>
    /// Targets for RpcProcessor.AddStaticMethods: private static methods marked ServerRpc. Seen is
    /// static, so it keeps sessions from every run in the process.
    /// </summary>
    public class Rpcs
    {
        public static readonly List<string> Seen = new List<string>();

        [UniversalLib.ServerRpc]
        static long Add(string session, long a, long b)
        {
            Seen.Add(session);
            return a + b;
        }

        /// <summary>
        /// Takes the RpcMessage and session ahead of the product, and the test expects both filled
        /// from the message and the session argument, not from the call's own arguments.
        /// </summary>
        [UniversalLib.ServerRpc]
        static string Describe(RpcMessage message, string session, ProductType product)
        {
            return message.DeviceId + ":" + product;
        }

        /// <summary>
        /// Not marked ServerRpc, so a call to it gets no response.
        /// </summary>
        static int NotMarked(string session) => 0;

        [UniversalLib.ServerRpc]
        static string Ping(string session) => "pong " + session;
    }

    [Fact]
    public void RpcProcessorDispatchesCallsAndAnswersEach()
    {
        // AddCall's second argument is the call id, as the expected ids 1, 2 and 5 show; the rest
        // are the function's own arguments.
        var processor = new RpcProcessor();
        processor.AddStaticMethods(typeof(Rpcs));
        var message = new RpcMessage { DeviceId = "device-7" };
        message.AddCall("Add", 1, 2, 3);
        // The product travels as its int value and must arrive as ProductType.
        message.AddCall("Describe", 2, (int)ProductType.RemoveAds);
        message.AddCall("NotMarked", 3);
        // "two" cannot become a long, so call 4 gets no response; Ping is given no arguments but
        // still receives the session.
        message.AddCall("Add", 4, "two", 3);
        message.RpcCalls.Add(new RpcMessage.RpcCall { FunctionName = "Ping", CallId = 5 });

        var log = processor.ExecuteMessage(message, "session-1");

        // Three of five calls ran: Add as 2 + 3 = 5 (a long), Describe and Ping; the call list is
        // emptied and responses keep call order.
        Assert.Equal(3, log.Count);
        Assert.Empty(message.RpcCalls);
        Assert.Equal(new object[] { 5L, "device-7:RemoveAds", "pong session-1" }, message.RpcResponses.Select(r => r.Result));
        Assert.Equal(new long[] { 1, 2, 5 }, message.RpcResponses.Select(r => r.CallId));
        Assert.Contains("session-1", Rpcs.Seen);
    }

    [Fact]
    public void RpcArgumentsKeepTheirType()
    {
        // Enum arguments are stored as their int value in RawArg and Arg turns them back into the
        // enum; null stays null.
        var call = new FatalFightUniversalLib.Messages.RpcCall("Buy", "OnBought", new object[] { ProductType.GoldPack1, 3, null, new string('a', 40) });

        Assert.Equal((int)ProductType.GoldPack1, call.Args[0].RawArg);
        Assert.Equal(ProductType.GoldPack1, call.Args[0].Arg);
        Assert.Equal(3, call.Args[1].Arg);
        Assert.Null(call.Args[2].Arg);
        // A 40-character string shows as its first 30 characters plus "..."; ToString lists each
        // argument as value : type and ends with the first 8 characters of the ID.
        Assert.Equal("{ " + new string('a', 30) + "... : System.String }", call.Args[3].ToString());
        Assert.StartsWith("{ Buy({ GoldPack1 : FatalFightUniversalLib.ProductType }, { 3 : System.Int32 }, { null : null }", call.ToString());
        Assert.EndsWith("; ID " + call.ID.Substring(0, 8) + " }", call.ToString());
        // Null args give an empty list, and an enum from UniversalLib also comes back as that
        // enum.
        Assert.Empty(new FatalFightUniversalLib.Messages.RpcCall("Ping", null, null).Args);
        Assert.Equal(UniversalLib.ItemType.Hat, new FatalFightUniversalLib.Messages.RpcCall("Equip", null, new object[] { UniversalLib.ItemType.Hat }).Args[0].Arg);
    }

    [Fact]
    public void SignedChatBulkDecodesToTheHashOfItsBody()
    {
        // The hash input joins PostedAtUtc, SendingUser, the message lower-cased (Hello to hello),
        // Tag and CloudId, each followed by -X-.
        var chat = new ChatObject { SendingUser = "monk", PostedAtUtc = 42, Message = "Hello", Tag = "t", CloudId = "c" };
        chat.UpdateHash();
        Assert.Equal(CompactAccount.ComputeSHAHash("42-X-monk-X-hello-X-t-X-c-X-"), chat.MessageId);
        var bulk = new ChatBulkMessage { ChatMessages = new Dictionary<string, ChatObject> { { chat.MessageId, chat } }, CollectedSinceUtc = 7 };

        // Sign returns Base64 of gzip text, read here line by line: header, 1, the hash of secret
        // + body + secret, the message kind, the JSON body; text already in the builder does not
        // come before the header.
        var signed = bulk.Sign(new StringBuilder("left over"));

        string text;
        using (var reader = new StreamReader(new GZipInputStream(new MemoryStream(Convert.FromBase64String(signed)))))
            text = reader.ReadToEnd();
        var lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
        Assert.Equal(new[] { "FatalFightServerToClient", "1" }, lines.Take(2));
        Assert.Equal(NetworkHelper.ChatMessageBulk.ToString(), lines[3]);
        var body = lines[4];
        Assert.Equal(CompactAccount.ComputeSHAHash(Constants.ConstMessageSecret + body + Constants.ConstMessageSecret), lines[2]);
        Assert.Contains(chat.MessageId, body);
        Assert.Contains("\"CollectedSinceUtc\":7", body);
    }

    [Fact]
    public void LeaderboardPayloadSurvivesBinaryRoundTrip()
    {
        var message = new LeaderboardDataMessage();
        message.My[ArenaType.Daily] = new LeaderboardPlayerData { Name = "monk", Score = 90, Position = 2, Id = 55 };
        message.LeaderbordNearer[ArenaType.AllTime] = new List<LeaderboardPlayerData> { new LeaderboardPlayerData { Name = "girl", Score = 120, Position = 1 } };

        // Id 55 is expected back as 0, so the binary form drops it, while Name, Score and the
        // nested list survive.
        var loaded = new BinarySerializer().DeserializeBytes<LeaderboardDataMessage>(new BinarySerializer().SerializeToBytes(message));

        Assert.Equal(90, loaded.My[ArenaType.Daily].Score);
        Assert.Equal(0, loaded.My[ArenaType.Daily].Id);
        Assert.Equal("girl", loaded.LeaderbordNearer[ArenaType.AllTime].Single().Name);
    }

    [Fact]
    public void LevelRulesReadLegacyNodesAndNames()
    {
        var document = new XmlDocument();
        // Four nodes: a full one with a mixed-case name, one with no Score, one with another
        // element name, and one whose Score is not a number.
        document.LoadXml("<Root><LevelProgress LevelName='Forest_Level_10' Score='12' IsSynchronized='true'/><LevelProgress LevelName='a'/><Other LevelName='a' Score='1'/><LevelProgress LevelName='b' Score='x'/></Root>");
        var nodes = document.DocumentElement.ChildNodes;

        // A missing FirstTimeRewardGiven reads false, and the mixed-case Forest_Level_10 counts as
        // both a boss level and a playable campaign level.
        var level = LevelProgressData.ParseNodeLegacy(nodes[0]);
        Assert.Equal(12, level.Score);
        Assert.False(level.FirstTimeRewardGiven);
        Assert.True(level.IsBossLevel);
        Assert.True(level.IsPlayableCampaignLevel);
        // A missing Score, another element name or a null node give null, but a Score that is not
        // a number throws FormatException.
        Assert.Null(LevelProgressData.ParseNodeLegacy(nodes[1]));
        Assert.Null(LevelProgressData.ParseNodeLegacy(nodes[2]));
        Assert.Null(LevelProgressData.ParseNodeLegacy(null));
        Assert.Throws<FormatException>(() => LevelProgressData.ParseNodeLegacy(nodes[3]));
        // Tutorial and gate levels are not playable campaign levels.
        Assert.False(new LevelProgressData("Tutorial_1", 0, false, false).IsPlayableCampaignLevel);
        Assert.False(new LevelProgressData("level_1_GATE", 0, false, false).IsPlayableCampaignLevel);
    }
}
