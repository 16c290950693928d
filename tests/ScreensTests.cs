/*
 * Drives the rate dialog, gate shop, quest screen, special offers, offer tabs and a demo GUI. Each
 * screen is built as a component on a new GameObject, its fields are wired, and the engine is
 * stepped so its start-up runs. The constructor resets the engine, points it at the Resources
 * folder beside the test binaries and clears the static Asked lists. It then creates InGameData,
 * Analytics and a MainMenuController, so each test can see the requests a screen makes to them.
 * Every log line is kept in _logs as its type followed by the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FatalFight.GUI;
using FatalFight.Shop;
using FatalFightUniversalLib;
using QuestAndEvents;
using UnityEngine;
using Xunit;

public class ScreensTests : IDisposable
{
    readonly List<string> _logs = new List<string>();
    readonly MainMenuController _menu;

    public ScreensTests()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Application.logMessageReceived += (message, stack, type) => _logs.Add(type + " " + message);
        InGameData.Asked.Clear();
        InGameData.IsRated = false;
        GoogleAnalyticsV4.Asked.Clear();
        new GameObject("InGameData").AddComponent<InGameData>();
        Analytics.CreateIfNotExists();
        _menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = null;
    }

    /// <summary>
    /// Creates a GameObject with the given name that carries one component of type T.
    /// </summary>
    static T On<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// The fields are wired before the Step so the dialog's start-up already finds its label and
    /// containers.
    /// </summary>
    RateDialog OpenRateDialog()
    {
        var dialog = On<RateDialog>("RateDialog");
        dialog.RateText = On<UILabel>("RateText");
        dialog.AskNeverAndLaterContainer = new GameObject("NeverAndLater");
        dialog.AskLaterOnlyContainer = new GameObject("LaterOnly");
        EngineHost.Step();
        return dialog;
    }

    [Fact]
    public void RateDialogShowsTheRewardAndClosesOnce()
    {
        var dialog = OpenRateDialog();
        // On start the label gets the reward text and the Rate screen is logged.
        Assert.Equal("Enjoying the fight? Rate the game and get 25 gold!", dialog.RateText.text);
        Assert.Contains("LogScreen Rate", GoogleAnalyticsV4.Asked);

        // Init(false) leaves only the "later" choice: the never-and-later container is hidden and
        // the later-only one is shown.
        dialog.Init(false);
        Assert.False(dialog.AskNeverAndLaterContainer.activeSelf);
        Assert.True(dialog.AskLaterOnlyContainer.activeSelf);

        dialog.RateNow();
        Assert.True(InGameData.IsRated);
        Assert.Equal(new[] { "RateGame" }, InGameData.Asked);
        UnityEngine.Object.Destroy(dialog.gameObject);
        // Once the dialog object is destroyed, the menu has received exactly one HideDialog
        // request and a prompt time has been stored.
        Assert.Equal(new[] { "HideDialog showLeftBar=False" }, _menu.Asked);
        Assert.NotEqual("", PlayerPrefs.GetString("LastRateDialogTime"));
    }

    [Fact]
    public void RateLaterStoresTheTimeAndRateNeverMarksRated()
    {
        var later = OpenRateDialog();
        // LastRateDialogTime holds a UTC file time written as text, so it must fall between the
        // values taken just before and just after RateLater.
        var before = DateTime.UtcNow.ToFileTimeUtc();
        later.RateLater();
        var stored = long.Parse(PlayerPrefs.GetString("LastRateDialogTime"));
        Assert.InRange(stored, before, DateTime.UtcNow.ToFileTimeUtc());
        Assert.False(InGameData.IsRated);

        // With the menu destroyed, closing the second dialog adds no request, so _menu.Asked keeps
        // its single entry.
        UnityEngine.Object.Destroy(_menu.gameObject);
        var never = OpenRateDialog();
        never.RateNever();
        Assert.True(InGameData.IsRated);
        // Unity's overloaded equality makes a destroyed object compare equal to null, which shows
        // that RateNever removed its dialog.
        Assert.True(never == null);
        Assert.Single(_menu.Asked);

        // A dialog with none of its fields wired logs no Rate screen, so the count stays at two,
        // from the two dialogs opened above.
        On<RateDialog>("Empty");
        EngineHost.Step();
        Assert.Equal(2, GoogleAnalyticsV4.Asked.Count(a => a == "LogScreen Rate"));
    }

    /// <summary>
    /// Builds a gate with StarsToOpen 10 and KeysToOpen 3, a LevelSelector naming levelName, and a
    /// shop with its labels, while the current level is gate_1. PriceLabel starts as "not set" so a
    /// test can tell whether the shop wrote it.
    /// </summary>
    GateShopController OpenGateShop(int stars, string levelName = "gate_1")
    {
        InGameData.Instance.CurrentLevelName = "gate_1";
        PlayerProgressUtils.StarsCount = stars;
        var gate = On<Gate>("Gate1");
        gate.StarsToOpen = 10;
        gate.KeysToOpen = 3;
        gate.ProductType = ProductType.Gate1;
        var selector = gate.gameObject.AddComponent<LevelSelector>();
        selector.LevelName = levelName;
        selector.NextLevel = On<LevelSelector>("forest_level_6");
        var shop = On<GateShopController>("GateShop");
        shop.KeysCountForGateLabel = On<UILabel>("Keys");
        shop.StarsCountLabel = On<UILabel>("Stars");
        shop.PriceLabel = On<UILabel>("Price");
        shop.PriceLabel.text = "not set";
        EngineHost.Step();
        return shop;
    }

    [Fact]
    public void GateShopShowsTheGateAndOpensItWithEnoughStars()
    {
        var shop = OpenGateShop(7);
        Assert.Equal("3", shop.KeysCountForGateLabel.text);
        // The star count is wrapped in a color tag. It is red [ff0000] while 7 is below the 10
        // needed and white [ffffff] once 12 reaches it.
        Assert.Equal("[ff0000]7[-]/10", shop.StarsCountLabel.text);
        Assert.Equal(BillingController.Instance.GetProductPriceForCurrentReginon(ProductType.Gate1), shop.PriceLabel.text);

        shop.OpenWithStars();
        // With too few stars the shop only asks for the not_engough_stars popup, and the menu is
        // not asked to hide.
        Assert.Equal(new[] { "ShowPopupDialog not_engough_stars" }, InGameData.Asked);
        Assert.Empty(_menu.Asked);

        PlayerProgressUtils.StarsCount = 12;
        shop.OpenWithStars();
        // With 12 of 10 stars the gate opens and the shop closes through the menu.
        Assert.True(UnityEngine.Object.FindObjectOfType<Gate>().IsOpen);
        Assert.Equal(new[] { "HideDialog showLeftBar=False" }, _menu.Asked);

        Assert.Equal("[ffffff]12[-]/10", OpenGateShop(12).StarsCountLabel.text);
    }

    [Fact]
    public void GateShopWithoutAGateForTheLevelHides()
    {
        var shop = OpenGateShop(7, "forest_level_2");
        // With no gate for forest_level_2 the shop writes no labels and hides at once, and
        // OpenWithStars then asks for nothing.
        Assert.Null(shop.StarsCountLabel.text);
        Assert.Equal("not set", shop.PriceLabel.text);
        Assert.Equal(new[] { "HideDialog showLeftBar=False" }, _menu.Asked);
        shop.OpenWithStars();
        Assert.Empty(InGameData.Asked);
    }

    [Fact]
    public void QuestScreenStoresTheFirstLoginAndLoadsTheQuest()
    {
        // FirstLogin starts as true so the test can see the screen's start-up clear it.
        QuestSystem.FirstLogin = true;
        var loads = QuestSystem.Instance.QuestLoads;
        var quests = On<QuestAndLoginUI>("Quests");
        EngineHost.Step();

        Assert.Contains("LogScreen Quests", GoogleAnalyticsV4.Asked);
        Assert.False(QuestSystem.FirstLogin);
        // The cleared flag is saved as the encrypted text "false" under QuestFirstLogin, and it
        // decrypts with EncryptedPlayerPrefs.Key.
        Assert.Equal("false", Encryptor.Decrypt(PlayerPrefs.GetString("QuestFirstLogin"), EncryptedPlayerPrefs.Key));
        Assert.Equal(loads + 1, QuestSystem.Instance.QuestLoads);
        // The screen shows exactly one controls-help entry: button 12 with the input_back text
        // key.
        Assert.Equal(new[] { "12 input_back" }, ControlsHelpDisplay.ShownActions.Select(a => a.Button + " " + a.TextKey));

        quests.Hide();
        Assert.Equal(new[] { "HideDialog showLeftBar=False" }, _menu.Asked);
    }

    SpecialOfferController StartOffers()
    {
        var offers = On<SpecialOfferController>("SpecialOffers");
        EngineHost.Step();
        return offers;
    }

    [Fact]
    public void NoLivesOfferShowsOnlyWithoutLives()
    {
        var offers = StartOffers();
        Assert.Same(offers, SpecialOfferController.Instance);
        // Before any pack is opened, LastOpenedPack holds the no-lives pack.
        Assert.Equal(ItemID.NoLivesPack, offers.LastOpenedPack.Product);
        var parent = new GameObject("Menu");

        LiveController.Instance.Lives = 2;
        // The no-lives offer is withheld while the player has lives. At zero lives it is shown as
        // the only active dialog under the given parent.
        Assert.Null(offers.TryShowNoLivesPackDialog(parent));

        LiveController.Instance.Lives = 0;
        var dialog = offers.TryShowNoLivesPackDialog(parent);
        Assert.Equal(ItemID.NoLivesPack, dialog.TargetItem.Product);
        Assert.Same(dialog, parent.GetComponentsInChildren<SpecialOffersDialog>(false).Single());

        On<SpecialOfferController>("Second");
        EngineHost.Step();
        // A second controller logs a warning when it starts.
        Assert.Contains("Warning Second instance of SpecialOfferController found", _logs);
    }

    [Fact]
    public void PatheticOfferFollowsTheOpenedLevelsOnce()
    {
        var offers = StartOffers();
        var progress = InGameData.Instance.Progress.PlayerProgress;
        // Adds progress data for ten opened levels: forest_level_1 to forest_level_8 and the two
        // gates.
        foreach (var level in Enumerable.Range(1, 8).Select(i => "forest_level_" + i).Concat(new[] { "gate_1", "gate_2" }))
            progress.Progress[level] = new LevelProgressData(level, 10, true, false);
        var parent = new GameObject("Menu");

        // One death is not enough. After the second, the user counts as pathetic and the
        // ChampionPack offer is shown once, after which later tries return null.
        offers.OnDeathEvent();
        Assert.Null(offers.TryShowPatheticDialog(parent));
        offers.OnDeathEvent();
        Assert.True(offers.IsUserPathetic());
        Assert.Equal(ItemID.ChampionPack, offers.TryShowPatheticDialog(parent).TargetItem.Product);
        Assert.Null(offers.TryShowPatheticDialog(parent));

        // The second half runs on a reset engine with a new InGameData and a new controller.
        var fresh = StartOffersAfterReset();
        foreach (var level in Enumerable.Range(1, 70))
            InGameData.Instance.Progress.PlayerProgress.Progress["level_" + level] = new LevelProgressData("level_" + level, 1, true, false);
        // With seventy opened levels, the sequence death, combat start, death leaves
        // IsUserPathetic false. After one more death there is still no dialog, and the controller
        // warns that it found no valid offer.
        fresh.OnDeathEvent();
        fresh.OnCombatStarted();
        fresh.OnDeathEvent();
        Assert.False(fresh.IsUserPathetic());
        fresh.OnDeathEvent();
        Assert.Null(fresh.TryShowPatheticDialog(parent));
        Assert.Contains("Warning No valid offers found", _logs);
    }

    SpecialOfferController StartOffersAfterReset()
    {
        EngineHost.Reset();
        // Subscribes to the log again after the reset, as the constructor does, so the no-offer
        // warning checked in the pathetic-offer test lands in _logs.
        Application.logMessageReceived += (message, stack, type) => _logs.Add(type + " " + message);
        new GameObject("InGameData").AddComponent<InGameData>();
        return StartOffers();
    }

    [Fact]
    public void SaleCountdownRunsInCycles()
    {
        var offers = StartOffers();
        var pack = new MainPackShopItem();
        pack.CountdownSeconds = 100;
        pack.ExtraSeconds = 20;
        offers.LastOpenedPack = pack;
        // The test sets CountDownStartTime through reflection to place the countdown start any
        // number of seconds in the past.
        var startTime = typeof(SpecialOfferController).GetProperty("CountDownStartTime");

        foreach (var elapsed in new[] { 50, 150, 300 })
        {
            startTime.SetValue(offers, DateTime.Now.AddSeconds(-elapsed));
            // The expected values fit a 120-second cycle of CountdownSeconds plus ExtraSeconds,
            // with the result being CountdownSeconds minus the time into the current cycle. 50
            // seconds elapsed gives 100 - 50 = 50, 150 gives 100 - 30 = 70, and 300 gives 100 - 60
            // = 40.
            Assert.Equal(new Dictionary<int, int> { { 50, 50 }, { 150, 70 }, { 300, 40 } }[elapsed], offers.SecondsUntillPreviousSaleExpires);
        }
        offers.LastOpenedPack = null;
        // Without an opened pack the result is -1.
        Assert.Equal(-1, offers.SecondsUntillPreviousSaleExpires);
    }

    /// <summary>
    /// Wires the tab's private labels, sprites and atlases through EngineHost.SetField. It then
    /// parents three disabled tweens at full factor under the tab, in tween groups 8, 8 and 3. The
    /// second tween's object is made inactive.
    /// </summary>
    SpecialOffersItemTab NewTab(out UITweener[] tweens)
    {
        var tab = On<SpecialOffersItemTab>("Tab");
        foreach (var field in new[] { "LabelCount", "LabelName" })
            EngineHost.SetField(tab, field, On<UILabel>(field));
        EngineHost.SetField(tab, "ItemSprite", On<UISprite>("ItemSprite"));
        EngineHost.SetField(tab, "SimpleSprite", On<UI2DSprite>("SimpleSprite"));
        EngineHost.SetField(tab, "ConsumablesAtlas", On<UIAtlas>("Consumables"));
        EngineHost.SetField(tab, "CustomizationAtlas", On<UIAtlas>("Customization"));
        tweens = new[] { 8, 8, 3 }.Select(group =>
        {
            var tween = On<UITweener>("Tween");
            tween.tweenGroup = group;
            tween.tweenFactor = 1;
            tween.enabled = false;
            tween.transform.SetParent(tab.transform);
            return tween;
        }).ToArray();
        tweens[1].gameObject.SetActive(false);
        return tab;
    }

    /// <summary>
    /// Reads a private instance field by reflection, so the tests can check what Initialize put
    /// into the tab's widgets.
    /// </summary>
    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    [Fact]
    public void OfferTabsShowEachKindOfItem()
    {
        var tab = NewTab(out var tweens);
        // The second argument is the tab's position. Tweens in group 8 get a delay of 0.2 per
        // position (0.6 for position 3) and are reset to factor 0 and enabled, including the one
        // on the inactive object. The group-3 tween keeps delay 0 and factor 1 and stays disabled.
        tab.Initialize(new MainPackShopItem.PurchasedItemsEntry { amount = 50, descriptionKey = "item_gold", spriteName = "gold" }, 3);
        Assert.Equal("x50", Field<UILabel>(tab, "LabelCount").text);
        Assert.Equal("Gold", Field<UILabel>(tab, "LabelName").text);
        Assert.Same(Field<UIAtlas>(tab, "ConsumablesAtlas"), Field<UISprite>(tab, "ItemSprite").atlas);
        Assert.Equal("gold", Field<UISprite>(tab, "ItemSprite").spriteName);
        Assert.False(Field<UI2DSprite>(tab, "SimpleSprite").enabled);
        Assert.Equal(new[] { 0.6f, 0.6f, 0f }, tweens.Select(t => (float)Math.Round(t.delay, 3)));
        Assert.Equal(new[] { 0f, 0f, 1f }, tweens.Select(t => t.tweenFactor));
        Assert.Equal(new[] { true, true, false }, tweens.Select(t => t.enabled));

        tab.Initialize(new MainPackShopItem.PurchasedItemsEntry { amount = 1, descriptionKey = "item_without_text" }, 0);
        // A description key with no localized text is shown as the key itself.
        Assert.Equal("item_without_text", Field<UILabel>(tab, "LabelName").text);

        tab = NewTab(out tweens);
        // Shop items use the customization atlas instead of the consumables one, and position 1
        // gives a delay of 0.2.
        tab.Initialize(new ShopItem { NameKey = "item_monk_hat_red_cap", SpriteName = "MonkHatRedCap" }, 1);
        Assert.Equal("x1", Field<UILabel>(tab, "LabelCount").text);
        Assert.Equal("Red cap", Field<UILabel>(tab, "LabelName").text);
        Assert.Same(Field<UIAtlas>(tab, "CustomizationAtlas"), Field<UISprite>(tab, "ItemSprite").atlas);
        Assert.Equal(0.2f, tweens[0].delay);

        tab = NewTab(out tweens);
        var icon = new Sprite();
        // An item that carries its own Sprite disables the atlas sprite and shows that Sprite in
        // the 2D sprite instead. A skill does the same with its IconSprite.
        tab.Initialize(new CustomizationShopItem { NameKey = "item_monk_hat_red_cap", CharacterIconSprite = icon }, 0);
        Assert.False(Field<UISprite>(tab, "ItemSprite").enabled);
        Assert.Same(icon, Field<UI2DSprite>(tab, "SimpleSprite").sprite2D);

        tab = NewTab(out tweens);
        tab.Initialize(new SkillProfile { NameKey = "skill_tornado", IconSprite = icon }, 2);
        Assert.Equal("Tornado", Field<UILabel>(tab, "LabelName").text);
        Assert.False(Field<UISprite>(tab, "ItemSprite").enabled);
        Assert.Same(icon, Field<UI2DSprite>(tab, "SimpleSprite").sprite2D);

        var button = On<UIButton>("Button");
        button.defaultColor = new Color(1, 0.5f, 0.5f, 0.3f);
        // Ending the tween disables it and makes the button's default color fully opaque, keeping
        // its red, green and blue.
        tab.OnNotificatiobnEnded(tweens[0], button);
        Assert.False(tweens[0].enabled);
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), button.defaultColor);
    }

    [Fact]
    public void DemoGuiDrawsItsTextAreaInTheMiddle()
    {
        Screen.width = 800;
        EngineHost.SetField(On<DemoScript>("Demo"), "guiSkin", new GUISkin());
        EngineHost.Step();

        // The text area is 200 wide and centred, so on an 800-pixel screen its left edge is (800 -
        // 200) / 2 = 300.
        Assert.Equal(new KeyValuePair<Rect, string>(new Rect(300, 50, 200, 30), "Click Here"), EngineHost.GuiDrawn.Single());
        // Puts Screen.width back so later tests see a 1280-pixel screen.
        Screen.width = 1280;
    }
}
