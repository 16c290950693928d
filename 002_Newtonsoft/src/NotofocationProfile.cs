/*
 * Design data asset for one notification type: its default delay in seconds, localization keys for
 * the title and message, and its sound and vibration settings.
 */
using UnityEngine;

public enum EnumTimeType
{
    Seconds,
    Minutes,
    Hours,
    Days
}

public class NotofocationProfile : ScriptableObject
{
    public LocalNotificationController.NotificationType NotificationType;

    public int NotificationDelay;

    public string TitleKey;
    public string MessageKey;

    public bool UseVibration;
    public bool UseSound;

    public string SoundName;
}
