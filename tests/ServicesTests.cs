/*
 * Covers the ad, analytics, install-tracking and leaderboard components by checking the requests
 * each one makes, as recorded in the Asked lists. The constructor clears those lists, turns debug
 * builds off and selects the production server. Dispose clears Vungle.AdvertAvailable so a test
 * that makes an ad available does not affect the next one. The error tests check that logged
 * errors and uncaught exceptions reach the tracker along with a summary of the current level,
 * skills, buffs and enemies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests : IDisposable
{
    readonly List<string> _logs = new List<string>();

    public ServicesTests()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Application.logMessageReceived += (message, stack, type) => _logs.Add(type + " " + message);
        AdBanner.Asked.Clear();
        Vungle.Asked.Clear();
        AppsFlyer.Asked.Clear();
        PlayGamesPlatform.Asked.Clear();
        GoogleAnalyticsV4.Asked.Clear();
        Debug.isDebugBuild = false;
        // On the production server with no debug build, nothing is drawn for exceptions until a
        // test switches to the dev server.
        BuildSettings.AppVersionProfile.Profile.ServerType = VersionType.SERVER_PROD;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = null;
        Vungle.AdvertAvailable = false;
    }

    [Fact]
    public void AdControllerShowsOneBannerAtATime()
    {
        AdController2.Init();
        // Calling Init a second time still leaves a single AdController2 in the scene.
        AdController2.Init();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdController2>());
        Assert.False(AdController2.IsAdsDisabled);

        var closed = 0;
        Assert.True(AdController2.ShowAd(AdBanner.AdBannerType.Bottom, () => closed++));
        // Asking for the bottom banner while it is already shown starts no second banner, and the
        // close counter reaches 1.
        Assert.True(AdController2.ShowAd(AdBanner.AdBannerType.Bottom, () => closed++));
        Assert.Equal(new[] { "Show Bottom" }, AdBanner.Asked);
        Assert.Equal(1, closed);

        Assert.True(AdController2.ShowAd(AdBanner.AdBannerType.FullScreen));
        AdController2.HideAd();
        // The full-screen request first hides the bottom banner. By the time the full-screen
        // banner is hidden, the counter has reached 2.
        Assert.Equal(new[] { "Show Bottom", "Hide Bottom", "Show FullScreen", "Hide FullScreen" }, AdBanner.Asked);
        Assert.Equal(2, closed);
    }

    [Fact]
    public void FullScreenAdIsTriedOnEveryThirdIterationUntilItShows()
    {
        var calls = 0;
        // Before Init no banner is shown, so the loop only counts attempts. One more call then
        // takes the count past StartFullScreenAdAttemps without asking AdBanner for anything.
        while (AdController2.StartFullScreenAdAttempsCount < AdController2.StartFullScreenAdAttemps)
            AdController2.IterateFullscreenAd(() => calls++);
        AdController2.IterateFullscreenAd(() => calls++);
        Assert.True(AdController2.StartFullScreenAdAttempsCount > AdController2.StartFullScreenAdAttemps);
        Assert.Empty(AdBanner.Asked);

        AdController2.Init();
        calls = 0;
        AdController2.IterateFullscreenAd(() => calls++);
        // After Init, the first iteration shows the full-screen banner and resets the attempt
        // count to 0. Its callback runs once the banner is hidden.
        Assert.Equal(0, AdController2.StartFullScreenAdAttempsCount);
        Assert.Equal(new[] { "Show FullScreen" }, AdBanner.Asked);
        AdController2.HideAd();
        Assert.Equal(1, calls);

        AdController2.IterateFullscreenAd(() => calls++);
        AdController2.IterateFullscreenAd(() => calls++);
        // The next two iterations show nothing and run their callbacks at once, bringing calls to
        // 3. The third shows the banner again and resets the count without running its callback
        // yet.
        Assert.Equal(3, calls);
        Assert.Equal(2, AdBanner.Asked.Count);
        AdController2.IterateFullscreenAd(() => calls++);
        Assert.Equal(0, AdController2.StartFullScreenAdAttempsCount);
        Assert.Equal(3, calls);
        Assert.Equal("Show FullScreen", AdBanner.Asked.Last());
    }

    [Fact]
    public void VungleAdRunsTheCallbackOnceWhenItEnds()
    {
        VungleAdController.Init();
        // Init passes both app ids to Vungle in a single call.
        Assert.Equal("init YOUR_VUNGLE_ANDROID_APP_ID YOUR_VUNGLE_IOS_APP_ID", Vungle.Asked.Single());

        var ended = 0;
        // With no advert available, ShowAd returns false and runs the callback at once.
        Assert.False(VungleAdController.ShowAd(() => ended++));
        Assert.Equal(1, ended);

        Vungle.AdvertAvailable = true;
        SoundController.Instance.EffectsEnabled = false;
        SoundController.Instance.MusicEnabled = false;
        Assert.True(VungleAdController.ShowAd(() => ended++));
        Assert.True(VungleAdController.ShowAd(() => { }));
        Assert.Equal(2, ended);
        // Each play first turns the ad's sound off, matching the disabled effects and music, and
        // then plays the ad. ended stops at 2, so the first play's callback ran exactly once.
        Assert.Equal(new[] { "setSoundEnabled False", "playAd", "setSoundEnabled False", "playAd" }, Vungle.Asked.Skip(1));
        SoundController.Instance.EffectsEnabled = SoundController.Instance.MusicEnabled = true;
    }

    Analytics StartAnalytics()
    {
        new GameObject("InGameData").AddComponent<InGameData>();
        Analytics.CreateIfNotExists();
        // CreateIfNotExists puts the component on the InGameData object, which is where the test
        // looks it up.
        return InGameData.Instance.GetComponent<Analytics>();
    }

    [Fact]
    public void AnalyticsStartsOneSessionAndSendsWhatItIsGiven()
    {
        Analytics.LogScreen("Before");
        // Logging before any Analytics exists only logs an error.
        Assert.Contains("Error Analytics not initialized", _logs);

        var analytics = StartAnalytics();
        Assert.Same(analytics, Analytics.Instance);
        Assert.Equal("StartSession", GoogleAnalyticsV4.Asked.Single());
        Assert.False(GoogleAnalyticsV4.instance.dryRun);
        var second = new GameObject("Second");
        second.AddComponent<Analytics>();
        // A second Analytics destroys its own GameObject and logs an error, which also reaches the
        // tracker as an exception. Asked entries 1 and 2 are removed so the rest can be compared
        // in order.
        Assert.True(second == null);
        Assert.Contains("Error Analytics already exists", _logs);
        Assert.StartsWith("LogException False ### first exception ### Analytics already exists", GoogleAnalyticsV4.Asked[2]);
        GoogleAnalyticsV4.Asked.RemoveRange(1, 2);

        Analytics.LogScreen("Shop");
        Analytics.LogEvent("Fight", "Won", "level_1", 3);
        Analytics.LogButton("", null);
        Analytics.LogItem("t-1", "Gold", "gold_pack1", "Packs", 0.99, 2, "USD");
        // An empty button name and a null dialog are sent as "Unknown dialog -> Unknown button"
        // with value 0. LogItem is followed by a LogTransaction with the same transaction id,
        // revenue and currency.
        Assert.Equal(new[] { "LogScreen Shop", "LogEvent Fight | Won | level_1 | 3", "LogEvent GUI interaction | Button click | Unknown dialog -> Unknown button | 0",
            "LogItem t-1 | Gold | gold_pack1 | Packs | 0.99 | 2 | USD", "LogTransaction t-1 | Purchase | 0.99 | 0 | 0 | USD" }, GoogleAnalyticsV4.Asked.Skip(1));

        // Quitting stops the session, dispatches the hits and clears Instance.
        EngineHost.Quit();
        Assert.Equal(new[] { "StopSession", "DispatchHits" }, GoogleAnalyticsV4.Asked.Skip(6));
        Assert.Null(Analytics.Instance);
    }

    /// <summary>
    /// Throws on every Update so the test can see how an uncaught exception is reported on each
    /// frame.
    /// </summary>
    class Failing : MonoBehaviour
    {
        void Update()
        {
            throw new InvalidOperationException("boom");
        }
    }

    [Fact]
    public void ErrorsAndExceptionsGoToTheTrackerWithTheGameState()
    {
        var analytics = StartAnalytics();
        new GameObject("Global").AddComponent<Global>().CurrentLevel = new GameObject("forest_level_3");
        var spawner = new GameObject("Spawner").AddComponent<EnemySpawner>();
        // Three spawn events with one enemy spawned give "enemies remaining: 2" in the state
        // summary.
        spawner.CurrentLevelScenario.SpawnEvents.AddRange(new object[] { 1, 2, 3 });
        spawner.SpawnedEnemiesCount = 1;
        new GameObject("Skills").AddComponent<SkillsController>().CurrentSkills = new List<SkillsController.Skill> { new SkillsController.Skill { SkillName = "Tornado" } };

        var console = new StringWriter();
        var stdout = Console.Out;
        // The console is captured only around Debug.Log, to show that a plain log message is
        // written to it.
        Console.SetOut(console);
        Debug.Log("level loaded");
        Console.SetOut(stdout);
        Assert.Equal("level loaded" + Environment.NewLine, console.ToString());
        Debug.LogError("lost connection");
        // An error is sent first as a screen holding the game state and then as an exception
        // carrying the message. The buffs part is empty because no buffs exist.
        Assert.Equal("LogScreen Exception: [ buffs:  ] \n[ level :forest_level_3 ] \n[ skills:  Tornado ] \n[ enemies remaining: 2 ]", GoogleAnalyticsV4.Asked[1]);
        Assert.StartsWith("LogException False ### first exception ### lost connection\n", GoogleAnalyticsV4.Asked[2]);

        new GameObject("Failing").AddComponent<Failing>();
        EngineHost.Step();
        Assert.StartsWith("LogException False ### first exception ### InvalidOperationException: boom", GoogleAnalyticsV4.Asked[4]);
        Assert.Empty(EngineHost.GuiDrawn);

        EngineHost.Step();
        // The same exception on the next frame is logged again but is not sent to the tracker a
        // second time.
        Assert.Equal(5, GoogleAnalyticsV4.Asked.Count);
        Assert.Equal(2, _logs.Count(l => l == "Exception InvalidOperationException: boom"));

        BuildSettings.AppVersionProfile.Profile.ServerType = VersionType.SERVER_DEV;
        EngineHost.Step();
        // On the dev server the exception text is drawn on screen in a 300 by 500 area at (10,
        // 10).
        Assert.StartsWith("InvalidOperationException: boom\n", EngineHost.GuiDrawn.Single().Value);
        Assert.Equal(new Rect(10, 10, 300, 500), EngineHost.GuiDrawn.Single().Key);
    }

    [Fact]
    public void TrackerAndLeaderBoardTalkToTheirServices()
    {
        // On start, the tracker sets its dev key and reports the app launch.
        new GameObject("AppsFlyer").AddComponent<AppsFlyerTracker>();
        var leaderBoard = new GameObject("LeaderBoard").AddComponent<LeaderBoard>();
        leaderBoard.AuthResult = true;
        EngineHost.Step();

        Assert.Equal(new[] { "setAppsFlyerKey YOUR_APPSFLYER_DEV_KEY", "trackAppLaunch" }, AppsFlyer.Asked);
        // After one Step, AuthResult has been reset to false and Ava2 is still null.
        Assert.False(leaderBoard.AuthResult);
        Assert.Null(leaderBoard.Ava2);

        leaderBoard.TryAuth = leaderBoard.GetName = leaderBoard.GetAvatar = true;
        EngineHost.Step();
        // Each request flag is cleared once handled. The name comes back empty, the avatar is set,
        // and authentication has been asked for twice.
        Assert.False(leaderBoard.TryAuth || leaderBoard.GetName || leaderBoard.GetAvatar);
        Assert.Equal("", leaderBoard.Name);
        Assert.NotNull(leaderBoard.Ava);
        Assert.Equal(new[] { "Authenticate", "Authenticate", "GetUserDisplayName", "GetUserImageUrl" }, PlayGamesPlatform.Asked);
    }
}
