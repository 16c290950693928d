/// <summary>
/// Contract for a notification of one NotificationType: set its content and delay, call Send to
/// schedule it and Cancel to remove it, with Load and Save persisting its Id.
/// </summary>
public interface ILocalNotification
{
    LocalNotificationController.NotificationType NotificationType { get; }

    int WaitSecondsDuration { get; set; }
    int Id { get; }

    bool UseSound { get; set; }
    bool UseVibration { get; set; }
    string SoundName { get; set; }

    string Title { get; set; }
    string Message { get; set; }

    bool Load();
    bool Save();

    void Send();
    void Cancel();
}
