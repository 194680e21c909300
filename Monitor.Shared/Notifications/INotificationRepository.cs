namespace Monitor.Shared.Notifications;

/// <summary>
/// Repository interface for NotificationItem.
/// </summary>
public interface INotificationRepository
{
    /// <summary>
    /// Gets the total number of notifications.
    /// </summary>
    /// <returns>The total number of notifications.</returns>
    Task<int> GetNumberOfNotifications();

    /// <summary>
    /// Gets all unhandled notifications.
    /// </summary>
    /// <returns>The unhandled notifications.</returns>
    Task<IEnumerable<Notification>> GetUnhandledNotificationsAsync();

    /// <summary>
    /// Gets all notifications for a system.
    /// </summary>
    /// <param name="systemName">The system name.</param>
    /// <returns>The notifications for the system.</returns>
    Task<IEnumerable<Notification>> GetNotificationsAsync(string systemName);

    /// <summary>
    /// Gets a specific notification.
    /// </summary>
    /// <param name="notificationID">The notification ID.</param>
    /// <returns>The requested notification.</returns>
    Task<Notification> GetNotificationAsync(long notificationID);

    /// <summary>
    /// Adds a notification.
    /// </summary>
    /// <param name="addRequest">The request.</param>
    /// <param name="defaults">Optional defaults to apply to any values not specified on the request.</param>
    /// <returns>The added notification.</returns>
    Task<Notification> AddNotificationAsync(AddRequest addRequest, NotificationDefaults defaults = null);

    /// <summary>
    /// Updates a notification.
    /// </summary>
    /// <param name="notification">The notification to update.</param>
    /// <returns>The updated notification.</returns>
    Task<Notification> UpdateNotificationAsync(Notification notification);

    /// <summary>
    /// Handles a notification.
    /// </summary>
    /// <param name="notification">The handle notification request.</param>
    /// <returns>The updated notification.</returns>
    Task<Notification> HandleNotificationAsync(HandleRequest notification);

    /// <summary>
    /// Handles all unhandled notifications for a system.
    /// </summary>
    /// <param name="handleRequest">The Handle request.</param>
    /// <returns>The number of notifications that were handled.</returns>
    Task<int> HandleNotificationBySystemAsync(HandleBySystemRequest handleRequest);

    /// <summary>
    /// Adds a notification while logging any errors.
    /// </summary>
    /// <param name="addRequest">The Notification AddRequest.</param>
    Task AddNotificationSafeAsync(AddRequest addRequest);

    /// <summary>
    /// Handlea a notification while logging any errors.
    /// </summary>
    /// <param name="notification">The Notification HandleRequest request.</param>
    Task HandleNotificationSafeAsync(HandleRequest notification);

    /// <summary>
    /// Deletes a specific notification.
    /// </summary>
    /// <param name="notificationID">The ID of the notification to delete.</param>
    Task DeleteNotificationAsync(long notificationID);

    /// <summary>
    /// Imports a notification.
    /// </summary>
    /// <param name="notification">The notification to import.</param>
    Task ImportAsync(Notification notification);
}
