/*
 * Keeps one scheduled notification per NotificationType, built from profile assets loaded from
 * Resources. On Start it loads the profiles and recovers notifications whose ids were saved
 * earlier. It then reschedules the four NewDay notifications from the stamina restore time.
 * Rewinding a type cancels its tracked notification, builds a new one from the type's profile and
 * sends it. _notifications holds what is currently tracked as scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZentaRia.Utility;
using UnityEngine;
using Random = UnityEngine.Random;

public class LocalNotificationController : MonoBehaviour
{
    public static LocalNotificationController Instance { get; private set; }

    public bool IsInited { get; private set; }

    private readonly Dictionary<NotificationType, NotofocationProfile> _notificationProfiles = new Dictionary<NotificationType, NotofocationProfile>();
    private readonly Dictionary<NotificationType, ILocalNotification> _notifications = new Dictionary<NotificationType, ILocalNotification>();


    public enum NotificationType
    {
        AmuletRestored,
        NewDay1,
        NewDay2,
        NewDay3,
        NewDay4,
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InitNotifications();
    }

    private void InitNotifications()
    {
        if (IsInited)
        {
            return;
        }

        var profiles = Resources.LoadAll<NotofocationProfile>("DesignData/Notifications");
        foreach (var profile in profiles)
        {
            // If two assets share a type, the later one overwrites the earlier one.
            _notificationProfiles[profile.NotificationType] = profile;
        }

        var notificationTypes = Enum.GetValues(typeof (NotificationType)).Cast<NotificationType>();

        foreach (var notificationType in notificationTypes)
        {
            var notification = CreateNotification(notificationType);

            // Only types with a stored id from an earlier Send are tracked, so that they can be
            // cancelled later.
            if (notification == null || notification.Id < 0)
            {
                continue;
            }

            _notifications[notificationType] = notification;
        }

        // The flag is set before rewinding because RewindNotification calls CancelNotification,
        // which calls InitNotifications. Setting it afterwards would re-enter this method.
        IsInited = true;
        RewindComebackNotifications();
    }

    void OnDestroy()
    {
        // Only cleared if it still points to this instance, so a newer instance set in its own
        // Awake is kept.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void CancelAllNotifications()
    {
        InitNotifications();

        // Only tracked types are cancelled; the map is emptied afterwards.
        foreach (var pair in _notifications)
        {
            pair.Value.Cancel();
        }

        _notifications.Clear();
    }

    public void CancelNotification(NotificationType notificationType)
    {
        InitNotifications();

        if (!_notifications.ContainsKey(notificationType))
        {
            return;
        }

        var notification = _notifications[notificationType];
        notification.Cancel();
        _notifications.Remove(notificationType);
    }

    private static ILocalNotification CreateNotification(NotificationType notificationType)
    {
        return new AndroidLocalNotification(notificationType);
    }

    public void RewindComebackNotifications()
    {
        var timeToRestoreStamina = StaminaController.TimeToRestoreStamina;
        // Delays are in seconds. With 2 hours left to restore stamina, NewDay1 gets 7200 and
        // NewDay4 gets 7200 + 259200 = 266400. RewindNotification then adds 10 to each.
        RewindNotification(NotificationType.NewDay1, (int) (timeToRestoreStamina + TimeSpan.FromDays(0)).TotalSeconds);
        RewindNotification(NotificationType.NewDay2, (int) (timeToRestoreStamina + TimeSpan.FromDays(1)).TotalSeconds);
        RewindNotification(NotificationType.NewDay3, (int) (timeToRestoreStamina + TimeSpan.FromDays(2)).TotalSeconds);
        RewindNotification(NotificationType.NewDay4, (int) (timeToRestoreStamina + TimeSpan.FromDays(3)).TotalSeconds);
    }

    public void RewindNotification(NotificationType notificationType, int? delay = null)
    {
        CancelNotification(notificationType);

        // A type without a profile asset stays cancelled and is not rescheduled.
        if (!_notificationProfiles.ContainsKey(notificationType))
        {
            return;
        }


        var notification = CreateNotification(notificationType);

        if (notification == null)
        {
            return;
        }

        var profile = _notificationProfiles[notificationType];
        notification.Message = Localization.Get(profile.MessageKey);
        notification.Title = Localization.Get(profile.TitleKey);
        
        notification.UseSound = profile.UseSound;
        notification.UseVibration = profile.UseVibration;

        notification.SoundName = profile.SoundName;

        // An explicit delay gets 10 extra seconds. Without one, the profile's NotificationDelay is
        // used unchanged.
        notification.WaitSecondsDuration = delay.HasValue ? delay.Value + 10 : profile.NotificationDelay;

        // Stored before Send so that a later CancelNotification can find it.
        _notifications[notificationType] = notification;

        notification.Send();
    }
}
