using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FatalFightUniversalLib;
using FatalFightUniversalLib.Messages;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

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

// Game scripts (002), with this program in the engine's place.
var message = new StartLoginMessage { UserName = "example-player", PlatformId = "gp-42", DevicePlatform = AbstractMessage.Platform.Android };
var packed = message.Serialize();
var unpacked = (StartLoginMessage)AbstractMessageUtility.Deserialize(packed);
Console.WriteLine($"message codec: {packed.Length} encrypted bytes -> {unpacked.GetType().Name} {unpacked.UserName}/{unpacked.PlatformId}/{unpacked.DevicePlatform}");

var secret = Encryptor.Encrypt("stamina=5;gold=30", "device-key");
Console.WriteLine($"encryptor: {secret} -> {Encryptor.Decrypt(secret, "device-key")}");

var quad = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, subMeshCount = 1 };
quad.SetTriangles(new[] { 0, 1, 2 }, 0);
Mesh blurCopy = null;
MotionBlurMeshUtility.CopyMesh(quad, ref blurCopy);
Console.WriteLine($"mesh copy: {blurCopy.vertices.Length} vertices, triangles {string.Join(",", blurCopy.GetTriangles(0))}");
