/*
 * Drives the game's libraries and scripts from a console program and prints every result. Plain
 * library calls come first: progress saved to XML and read back, a shop price checked against the
 * player's balance, a chat bulk message signed and unpacked, level names sorted, a message and a
 * string encrypted and restored, and a mesh copied. Components are then added to GameObjects, and
 * EngineHost.Step advances frames so their start-up code runs; after that the calls each recorded
 * device, store and service received are printed. Last, a server process is started on a free
 * loopback port and an XML-RPC session runs against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
// The printed fields are read from the deserialised copy, so they show what the XML round trip
// kept rather than the object that was built.
var loaded = PlayerProgress.DeserializeXml(progress.SerializeXml());
Console.WriteLine($"progress: player {loaded.PlayerId}, score {loaded.Score}, gold {loaded.GoldAmount}, hat {loaded.CustomizeationShopItems.GetItem(ItemType.Hat)}");

// Pricing a purchase from the shop tables.
var purchase = IngameCurrencyPurchase.GirlHatBandana;
var price = IngamePrices.Prices[purchase];
// The player can pay when the amount GetConsumable gives for the price's currency type is at least
// the price value; the check runs on the reloaded progress.
Console.WriteLine($"price: {purchase} costs {price.Value} {price.Type}, player can pay: {loaded.GetConsumable(price.Type) >= price.Value}");

// A signed chat bulk message, decoded back.
var chat = new ChatObject { SendingUser = "example-player", PostedAtUtc = 1, Message = "Hi" };
// UpdateHash runs once every field is set and before MessageId is read as the dictionary key
// below.
chat.UpdateHash();
var signed = new ChatBulkMessage { ChatMessages = new Dictionary<string, ChatObject> { { chat.MessageId, chat } } }.Sign();
// Reading it back this way treats Sign's result as Base64 text of a GZip stream; Replace indents
// every line after the first for the console.
using (var reader = new StreamReader(new GZipInputStream(new MemoryStream(Convert.FromBase64String(signed)))))
    Console.WriteLine("chat bulk:" + reader.ReadToEnd().Replace("\n", "\n  "));

// Library 003: level names in natural order.
var levels = new List<string> { "level_10", "level_2", "level_1" };
// An ordinal sort would give level_1, level_10, level_2, because it compares character by
// character and '1' comes before '2'.
levels.Sort(new UniversalLib.AlphanumComparator());
Console.WriteLine("levels: " + string.Join(", ", levels));

// Game scripts (002), with this program in the engine's place.
var message = new StartLoginMessage { UserName = "example-player", PlatformId = "gp-42", DevicePlatform = AbstractMessage.Platform.Android };
var packed = message.Serialize();
// Deserialize returns the message through a general type, so the cast restores StartLoginMessage;
// a message of another type would throw InvalidCastException here.
var unpacked = (StartLoginMessage)AbstractMessageUtility.Deserialize(packed);
Console.WriteLine($"message codec: {packed.Length} encrypted bytes -> {unpacked.GetType().Name} {unpacked.UserName}/{unpacked.PlatformId}/{unpacked.DevicePlatform}");

// The same key goes to Encrypt and Decrypt, so the printed pair shows whether Decrypt restores the
// original text.
var secret = Encryptor.Encrypt("stamina=5;gold=30", "device-key");
Console.WriteLine($"encryptor: {secret} -> {Encryptor.Decrypt(secret, "device-key")}");

// Three vertices and one triangle; subMeshCount is set before SetTriangles because Unity rejects
// triangles for a submesh index at or beyond the count.
var quad = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, subMeshCount = 1 };
quad.SetTriangles(new[] { 0, 1, 2 }, 0);
Mesh blurCopy = null;
// blurCopy starts null and is dereferenced on the next line, so this run relies on CopyMesh
// assigning a mesh through the ref argument.
MotionBlurMeshUtility.CopyMesh(quad, ref blurCopy);
Console.WriteLine($"mesh copy: {blurCopy.vertices.Length} vertices, triangles {string.Join(",", blurCopy.GetTriangles(0))}");

// Local notifications: the controller on a GameObject, one frame, one notification cancelled.
EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
// This is set before the notification controller is created and stepped.
StaminaController.TimeToRestoreStamina = TimeSpan.FromMinutes(90);
var notifications = new GameObject("Notifications").AddComponent<LocalNotificationController>();
// One frame passes before the cancel, so the controller's start-up code has run by then.
EngineHost.Step();
notifications.CancelNotification(LocalNotificationController.NotificationType.NewDay4);
foreach (var call in AndroidJavaClass.ReceivedCalls)
    Console.WriteLine($"device: {call.Key}({string.Join(", ", call.Value)})");

// Billing through the store stand-in, which answers unpaid.
BillingController.Instance.TryInitPlatformBillingController(ok =>
    Console.WriteLine($"billing: initialised {ok}, {GoogleIAB.QueriedProductIds.Length} products queried, complete purchases: {BillingController.Instance.HasCompletePurchases}"));
var store = new AndroidBillingController();
// The purchase is started inside Init's callback, so it is only requested once Init has reported
// back.
store.Init(ok => store.PurchaseProduct(ProductType.RemoveAds, result =>
    Console.WriteLine($"billing: buying RemoveAds -> {result.PurchaseResult}")));

// Ads, analytics, install tracking and sign-in as components over their service stand-ins.
new GameObject("InGameData").AddComponent<InGameData>();
Analytics.CreateIfNotExists();
new GameObject("AppsFlyerTracker").AddComponent<AppsFlyerTracker>();
var leaderBoard = new GameObject("LeaderBoard").AddComponent<LeaderBoard>();
AdController2.Init();
VungleAdController.Init();
// This frame runs the start-up code of the components added since the last Step, before any ad is
// shown or any event is logged.
EngineHost.Step();
AdController2.ShowAd(AdBanner.AdBannerType.Bottom, () => Console.WriteLine("ads: bottom banner closed"));
for (var i = 0; i < 3; i++)
    AdController2.IterateFullscreenAd(() => Console.WriteLine("ads: full-screen iteration called back"));
AdController2.HideAd();
Console.WriteLine($"ads: vungle ad shown: {VungleAdController.ShowAd(() => Console.WriteLine("ads: vungle called back"))}");
Analytics.LogButton("Shop", "Buy");
// GetName is set just before the next Step, the frame in which the leader board can act on it.
leaderBoard.GetName = true;
EngineHost.Step(0.5f);

// Screens: each GameObject built with the fields the editor would set, a frame, then its buttons.
var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
// Local helper that creates a GameObject with the given name, adds a T component to it and returns
// that component; the screens below are built with it.
T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
var rate = Ui<RateDialog>("RateDialog");
rate.RateText = Ui<UILabel>("RateText");
var gate = Ui<Gate>("Gate");
// The chained assignment puts "gate_1" both in InGameData's current level and on a LevelSelector
// beside the Gate, which Gate.LevelSelector finds through GetComponent.
gate.gameObject.AddComponent<LevelSelector>().LevelName = InGameData.Instance.CurrentLevelName = "gate_1";
// Gate.TryOpenWithStars opens only when StarsCount is at least StarsToOpen: with 7 against 10 the
// gate stays shut, and with 12 against 10 it opens. These are the two cases OpenWithStars meets
// below.
gate.StarsToOpen = 10;
gate.ProductType = ProductType.Gate1;
PlayerProgressUtils.StarsCount = 7;
var gateShop = Ui<GateShopController>("GateShop");
gateShop.StarsCountLabel = Ui<UILabel>("Stars");
var quests = Ui<QuestAndLoginUI>("Quests");
var offers = Ui<SpecialOfferController>("SpecialOffers");
// The guiSkin field is filled by name, the way the editor would set it, before the frame in which
// the demo draws.
EngineHost.SetField(Ui<DemoScript>("Demo"), "guiSkin", new GUISkin());
// This single frame runs start-up for every screen created above, so labels such as RateText and
// StarsCountLabel have their text when they are printed next.
EngineHost.Step();
Console.WriteLine($"rate dialog: \"{rate.RateText.text}\"");
rate.RateNow();
Console.WriteLine($"rate dialog: rate now -> rated {InGameData.IsRated}");
Console.WriteLine($"gate shop: stars {gateShop.StarsCountLabel.text}");
gateShop.OpenWithStars();
PlayerProgressUtils.StarsCount = 12;
gateShop.OpenWithStars();
Console.WriteLine($"gate shop: open with 7 then 12 stars -> {string.Join(", ", InGameData.Asked.Skip(1))}, gate open {gate.IsOpen}");
Console.WriteLine($"quests: first login {QuestAndEvents.QuestSystem.FirstLogin}, controls shown: {string.Join(", ", FatalFight.GUI.ControlsHelpDisplay.ShownActions.Select(a => a.Button + " " + Localization.Get(a.TextKey)))}");
quests.Hide();
Console.WriteLine("main menu was asked: " + string.Join(", ", menu.Asked));
// Lives is set to 0 before the offer is chosen, so TryShowNoLivesPackDialog sees a player with no
// lives.
LiveController.Instance.Lives = 0;
var offer = offers.TryShowNoLivesPackDialog(menu.gameObject).TargetItem;
Console.WriteLine($"special offer with no lives: {Localization.Get(offer.NameKey)}, sale ends in {offers.SecondsUntillPreviousSaleExpires} s");
var tab = Ui<FatalFight.Shop.SpecialOffersItemTab>("OfferTab");
// For each field name, a UILabel is created, stored in the tab's field of that name and kept, so
// its text can be printed after Initialize fills it.
var tabLabels = new[] { "LabelCount", "LabelName" }.Select(field => { var label = Ui<UILabel>(field); EngineHost.SetField(tab, field, label); return label; }).ToList();
var tabSprite = Ui<UISprite>("ItemSprite");
EngineHost.SetField(tab, "ItemSprite", tabSprite);
EngineHost.SetField(tab, "SimpleSprite", Ui<UI2DSprite>("SimpleSprite"));
// The tab is initialised with the offer's first consumable item at index 0; an offer with no
// consumable items would make this index throw.
tab.Initialize(offer.ConsumableItems[0], 0);
Console.WriteLine($"special offer tab: {string.Join(" ", tabLabels.Select(l => l.text))}, sprite {tabSprite.spriteName}");
// Single() throws unless exactly one GUI draw was recorded, so this line also checks that the demo
// drew once in its frame.
Console.WriteLine($"demo gui: \"{EngineHost.GuiDrawn.Single().Value}\" at x {EngineHost.GuiDrawn.Single().Key.x} of {Screen.width}");

// Quit runs before the recorded calls are printed, so anything the components asked for while
// shutting down is included.
EngineHost.Quit();
Console.WriteLine("ad banners were asked: " + string.Join(", ", AdBanner.Asked));
Console.WriteLine("vungle was asked: " + string.Join(", ", Vungle.Asked));
Console.WriteLine("appsflyer was asked: " + string.Join(", ", AppsFlyer.Asked));
Console.WriteLine("play games was asked: " + string.Join(", ", GooglePlayGames.PlayGamesPlatform.Asked) + $"; signed in: {leaderBoard.AuthResult}");
Console.WriteLine("google analytics was asked: " + string.Join(", ", GoogleAnalyticsV4.Asked));

// A short session of the XML-RPC client against the game-server stand-in, started here as its own process.
var portFinder = new TcpListener(IPAddress.Loopback, 0);
portFinder.Start();
var port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
portFinder.Stop();
// The port is the server's only argument; its Main would fall back to 8700 without one.
using (var server = Process.Start("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "GameServer.dll")}\" {port}"))
{
    try
    {
        Environment.SetEnvironmentVariable("FATALFIGHT_SERVER_HOST", $"http://127.0.0.1:{port}/");
        // Polls every 100 ms, at most 100 times (about ten seconds), until a TCP connection
        // succeeds; the session runs even if it never does.
        for (var tries = 0; !IsListening(port) && tries < 100; tries++)
            System.Threading.Thread.Sleep(100);
        RunClientSession();
    }
    finally
    {
        // Runs whether or not the session threw; WaitForExit makes sure the process has ended
        // before the using block disposes it.
        server.Kill();
        server.WaitForExit();
    }
}

// A successful connection means something is listening, and the using block closes it at once. A
// refused connection raises SocketException, which is read as not listening.
static bool IsListening(int port)
{
    try
    {
        using (new TcpClient("127.0.0.1", port))
            return true;
    }
    catch (SocketException)
    {
        return false;
    }
}

static void RunClientSession()
{
    // Returns the response the callback stored. It stays null unless SendRequest has called back
    // before returning, and later lines read fields of it.
    IXmlRpcResponse Send(IXmlRpcRequest request, Func<IXmlRpcResponse, string> describe)
    {
        IXmlRpcResponse response = null;
        XmlRpcHandler.SendRequest(request, info =>
        {
            response = info.Response;
            // An error is printed with the handler's ErrorMessage, or with the response's Error
            // when that is null.
            Console.WriteLine($"xml-rpc {request.RequestType}: " + (info.NoErrors ? describe(info.Response) : "error " + (info.ErrorMessage ?? info.Response.Error)));
        });
        return response;
    }
    var player = SocialNetworkManager.InternalSocialNetworkController.CurrentPlayer;
    player.SocialNetworkId = "example-device";
    var lookup = new GetUserIdIGRequest { InternalUserId = player.SocialNetworkId };
    // Looking up an unknown internal id makes the server register a new user, number 1 on a fresh
    // server. Execute is then called on the response with the request, before InternalNetworkId is
    // read.
    Send(lookup, r => "user id " + ((GetUserIdIGResponse)r).UserId).Execute(lookup);
    var userId = player.InternalNetworkId;
    Send(new SetUserIdGPRequest { UserId = userId, SocialNetworkId = "gp-example" }, r => "linked gp-example");
    Send(new GetUserIdGPRequest { GooglePlayUserId = "gp-example" }, r => "gp-example is user " + ((GetUserIdGPResponse)r).UserId);
    // The server answers 0 for a Facebook id nobody linked; that is not an error, so "found" is
    // printed.
    Send(new GetUserIdFBRequest { FacebookUserId = "fb-unknown" }, r => "found");
    Send(new SetProgressRequest { UserId = userId, Score = 450, LastLevelId = 5, Lives = 2 }, r => "saved");
    // keys counts the unused key gifts the user has received, which is 0 here since no key was
    // sent.
    Send(new GetProgressRequest { UserId = userId }, r => { var p = (GetProgressResponse)r; return $"score {p.Score}, last level {p.LastLevelId}, lives {p.Lives}, keys {p.Keys}"; });
    Send(new SetLevelProgressRequest { UserId = userId, LevelId = 5, LevelScore = 90 }, r => "saved");
    Send(new GetLevelProgressRequest { UserId = userId, LevelId = 5 }, r => "level 5 score " + ((GetLevelProgressResponse)r).LevelScore);
    // "example-friend" is a new internal id, so it becomes user 2 on a fresh server; its id is
    // read from the response that Send returned.
    var friendId = ((GetUserIdIGResponse)Send(new GetUserIdIGRequest { InternalUserId = "example-friend" }, r => "friend is user " + ((GetUserIdIGResponse)r).UserId)).UserId;
    Send(new SendGiftRequest { SenderId = userId, ReceiverId = friendId, Gift = Gift.GiftType.Live }, r => "sent a live to the friend");
    // The count covers the friend's unused gifts, one after the live sent above.
    Send(new GetGiftsRequest { UserId = friendId }, r => "friend has " + ((GetGiftsResponse)r).Gifts.Count() + " gift(s) waiting");

    // The game's unit-test component, started as the engine starts it; its round trips link ids to user 7.
    for (var i = 3; i <= 7; i++)
        Send(new GetUserIdIGRequest { InternalUserId = "example-user-" + i }, r => "user id " + ((GetUserIdIGResponse)r).UserId);
    // Users 1 and 2 already exist, so the five lookups above register users 3 to 7, and each id
    // matches the number in its name.
    new GameObject("XmlRpcUnitTests").AddComponent<XmlRpcUnitTests>();
    // This frame starts the test component.
    EngineHost.Step();
}
