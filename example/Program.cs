using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FatalFightUniversalLib;
using ICSharpCode.SharpZipLib.GZip;

// Library 001: a player's progress saved to XML and loaded back.
var progress = new PlayerProgress("example-player");
progress.Progress["forest_level_1"] = new LevelProgressData("forest_level_1", 120, true, false);
progress.GoldAmount = 30;
progress.CustomizeationShopItems.SetItem(ItemType.Character, IngameCurrencyPurchase.Girl);
progress.CustomizeationShopItems.SetItem(ItemType.Hat, IngameCurrencyPurchase.GirlHatBandana);
var loaded = PlayerProgress.DeserializeXml(progress.SerializeXml());
Console.WriteLine($"progress: player {loaded.PlayerId}, score {loaded.Score}, gold {loaded.GoldAmount}, hat {loaded.CustomizeationShopItems.GetItem(ItemType.Hat)}");

// Pricing a purchase from the shop tables.
var purchase = IngameCurrencyPurchase.GirlHatBandana;
var price = IngamePrices.Prices[purchase];
Console.WriteLine($"price: {purchase} costs {price.Value} {price.Type}, player can pay: {loaded.GetConsumable(price.Type) >= price.Value}");

// A signed chat bulk message, decoded back.
var chat = new ChatObject { SendingUser = "example-player", PostedAtUtc = 1, Message = "Hi" };
chat.UpdateHash();
var signed = new ChatBulkMessage { ChatMessages = new Dictionary<string, ChatObject> { { chat.MessageId, chat } } }.Sign();
using (var reader = new StreamReader(new GZipInputStream(new MemoryStream(Convert.FromBase64String(signed)))))
    Console.WriteLine("chat bulk:" + reader.ReadToEnd().Replace("\n", "\n  "));

// Library 003: level names in natural order.
var levels = new List<string> { "level_10", "level_2", "level_1" };
levels.Sort(new UniversalLib.AlphanumComparator());
Console.WriteLine("levels: " + string.Join(", ", levels));
