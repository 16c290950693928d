/*
 * Checks how LocalNotificationController schedules, reschedules and cancels local notifications
 * through a bridge class whose calls AndroidJavaClass.ReceivedCalls records. Each test reads
 * design data from the Resources folder next to the test binaries and fixes the stamina restore
 * time at two hours. It then starts a controller with one engine step. Notification ids are kept
 * in player prefs under notification_<Type>_id, and the tests read them there to see what is still
 * scheduled.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NotificationTests : IDisposable
{
    const string Bridge = "com.CFM.ELAN.ELANManager.";

    public NotificationTests()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        StaminaController.TimeToRestoreStamina = TimeSpan.FromHours(2);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.ResourcesFolder = null;
    }

    /// <summary>
    /// Returns the argument arrays of every recorded bridge call to the given method, in the order
    /// the calls were made.
    /// </summary>
    static object[][] Calls(string method)
    {
        return AndroidJavaClass.ReceivedCalls.Where(c => c.Key == Bridge + method).Select(c => c.Value).ToArray();
    }

    static LocalNotificationController StartController()
    {
        var controller = new GameObject("Notifications").AddComponent<LocalNotificationController>();
        // One Step runs the component's start-up, and the tests expect the notifications to be
        // scheduled by then.
        EngineHost.Step();
        return controller;
    }

    [Fact]
    public void StartReschedulesTheComebackNotificationsFromTheStaminaTime()
    {
        PlayerPrefs.SetInt("notification_NewDay2_id", 77);
        var controller = StartController();

        Assert.True(controller.IsInited);
        Assert.Same(controller, LocalNotificationController.Instance);
        // The id 77 left in prefs for NewDay2 is cancelled on start, with the activity name and
        // the id passed as text.
        Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity", "77" }, Calls("CancelNotification").Single().Select(a => a.ToString()));
        var fired = Calls("FireNotification");
        // Argument 3 is the delay in seconds. 7210 is 10 seconds past the two-hour stamina time,
        // and each later NewDay notification comes 86400 seconds, one day, after the one before.
        Assert.Equal(new long[] { 7210, 93610, 180010, 266410 }, fired.Select(f => (long)f[3]));
        Assert.All(fired, f => Assert.Equal("Fatal Fight", f[1]));
        Assert.Equal("Your rivals are training. Come back and fight!", fired[1][2]);
        Assert.Equal(new object[] { "com.unity3d.player.UnityPlayerActivity", true, "notification", false, 0L }, fired[0].Skip(5));
        // Argument 4 is the notification id, which is kept in prefs so it can be cancelled later.
        // AmuletRestored is not scheduled on start, so it has no stored id.
        Assert.Equal((int)fired[3][4], PlayerPrefs.GetInt("notification_NewDay4_id", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("notification_AmuletRestored_id", -1));
    }

    [Fact]
    public void RewindWithoutDelayUsesTheProfileDelay()
    {
        var controller = StartController();
        controller.RewindNotification(LocalNotificationController.NotificationType.AmuletRestored);

        var fired = Calls("FireNotification").Last();
        // No delay is passed, so the 3600-second delay comes from the AmuletRestored profile.
        Assert.Equal(3600L, fired[3]);
        Assert.Equal("Your amulet is restored. Back to the fight!", fired[2]);
        Assert.Equal(true, fired[8]);
    }

    [Fact]
    public void CancellingClearsWhatIsStored()
    {
        var controller = StartController();
        var ids = Calls("FireNotification").Select(f => (int)f[4]).ToList();

        controller.CancelNotification(LocalNotificationController.NotificationType.NewDay1);
        Assert.Equal(ids[0], Calls("CancelNotification").Single()[1]);
        Assert.Equal(-1, PlayerPrefs.GetInt("notification_NewDay1_id", -1));
        // The second cancel finds no stored id and makes no bridge call.
        controller.CancelNotification(LocalNotificationController.NotificationType.NewDay1);
        Assert.Single(Calls("CancelNotification"));

        controller.CancelAllNotifications();
        // Only NewDay2 to NewDay4 are still stored, so CancelAllNotifications adds three calls.
        // Together with the earlier NewDay1 call, the cancels match all four fired ids in order.
        Assert.Equal(ids, Calls("CancelNotification").Select(c => (int)c[1]));
        Assert.All(new[] { "NewDay2", "NewDay3", "NewDay4" }, t => Assert.Equal(-1, PlayerPrefs.GetInt("notification_" + t + "_id", -1)));
    }

    [Fact]
    public void ATypeWithoutAProfileIsCancelledAndNotSent()
    {
        var folder = Path.Combine(Path.GetTempPath(), "notifications-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "DesignData", "Notifications"));
        // Only the NewDay1 profile is copied to the temporary folder, so NewDay2 to NewDay4 have
        // no profile there.
        File.Copy(Path.Combine(EngineHost.ResourcesFolder, "DesignData", "Notifications", "NewDay1.json"), Path.Combine(folder, "DesignData", "Notifications", "NewDay1.json"));
        EngineHost.ResourcesFolder = folder;
        PlayerPrefs.SetInt("notification_NewDay3_id", 12);
        try
        {
            StartController();

            Assert.Single(Calls("FireNotification"));
            Assert.Equal(12, Calls("CancelNotification").Single()[1]);
            Assert.Equal(-1, PlayerPrefs.GetInt("notification_NewDay3_id", -1));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
