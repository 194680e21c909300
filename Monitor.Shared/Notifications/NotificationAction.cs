namespace Monitor.Shared.Notifications;

/// <summary>
/// Method signature for a function that reacts to Notification events.
/// </summary>
public delegate void NotificationAction(NotificationChangedEventArgs args);
