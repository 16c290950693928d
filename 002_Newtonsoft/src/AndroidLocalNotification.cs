/*
 * Schedules and cancels one Android local notification per NotificationType through a static Java
 * helper class, keeping the scheduled id in PlayerPrefs so it survives restarts. The constructor
 * loads any stored id. Send cancels that id, draws a new one, fires the Java call and saves it.
 * Cancel undoes all three and resets Id to -1. The current Unity activity is fetched once and
 * cached in a static field that all instances share.
 */
using UnityEngine;

public class AndroidLocalNotification : ILocalNotification
{
    #region ILocalNotification

    public LocalNotificationController.NotificationType NotificationType { get; private set; }
    public int WaitSecondsDuration { get; set; }

    public int Id { get; private set; }


    public bool UseSound { get; set; }

    public bool UseVibration { get; set; }

    public string SoundName { get; set; }

    public string Title { get; set; }
    public string Message { get; set; }

    /// <summary>
    /// Enum formatting gives the member name, so NewDay1 maps to "notification_NewDay1_id" and each
    /// type gets its own key.
    /// </summary>
    public string PrefsKey { get { return string.Format("notification_{0}_id", NotificationType); } }


    public bool Load()
    {
        // -1 is the no-id marker, so a missing key reads as nothing scheduled.
        Id = PlayerPrefs.GetInt(PrefsKey, -1);
        return Id != -1;
    }

    public bool Save()
    {
        PlayerPrefs.SetInt(PrefsKey, Id);
        PlayerPrefs.Save();
        return true;
    }
    
    public void Send()
    {
        Cancel();

        if (!CheckPlayerActivityContext())
        {
            return;
        }

        // Elapsed game time in milliseconds plus a random offset.
        Id = (int)(UnityEngine.Time.time*1000) + Random.Range(0, 1024*1024 * 1024 - 1);

        var elanManager = new AndroidJavaClass(@"com.CFM.ELAN.ELANManager");

        elanManager.CallStatic("FireNotification", _playerActivityContext, Title, Message, (long) WaitSecondsDuration, Id,
            "com.unity3d.player.UnityPlayerActivity", UseSound, SoundName, UseVibration, 0L);

        Save();
    }
    
    public void Cancel()
    {
        if (Id < 0)
        {
            return;
        }

        if (!CheckPlayerActivityContext())
        {
            return;
        }

        var elanManager = new AndroidJavaClass(@"com.CFM.ELAN.ELANManager");

        elanManager.CallStatic("CancelNotification", _playerActivityContext, Id);

        PlayerPrefs.DeleteKey(PrefsKey);

        Id = -1;
    }
    #endregion
   
    public AndroidLocalNotification(LocalNotificationController.NotificationType notificationType)
    {
        NotificationType = notificationType;
        Id = -1;

        Load();
    }

    private static AndroidJavaObject _playerActivityContext = null;

    /// <summary>
    /// Returns false when no current activity is found; the null is not cached, so the lookup is
    /// retried on the next call.
    /// </summary>
    private static bool CheckPlayerActivityContext()
    {
        if (_playerActivityContext != null)
        {
            return true;
        }

        var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _playerActivityContext = actClass.GetStatic<AndroidJavaObject>("currentActivity");

        return _playerActivityContext != null;
    }
}
