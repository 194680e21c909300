/*
 * Event data naming which notification changed, by its id, which is fixed at construction.
 */
namespace Monitor.Shared.Notifications
{
    public class NotificationChangedEventArgs(long notificationId) : EventArgs
    {
        public long NotificationID { get; private set; } = notificationId;
    }
}
