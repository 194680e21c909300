namespace Monitor.Shared.Client;

using Monitor.Shared.SystemStatuses;

/// <summary>
/// Interface for a client to talk to the server.
/// </summary>
public interface IClientConnection
{
    /// <summary>
    /// Gets the name of the application the client belongs to.
    /// </summary>
    public string ApplicationName { get; }

    /// <summary>
    /// Gets the name of the system being run.
    /// </summary>
    public string SystemName { get; }

    /// <summary>
    /// Gets the name of the process that should be used for notifications.
    /// </summary>
    public string DefaultProcessName { get; }

    /// <summary>
    /// Gets the default category for any notifications.
    /// </summary>
    public string DefaultCategory { get; }

    /// <summary>
    /// Notify the server with information about an event.
    /// </summary>
    /// <param name="notificationMessage">The message about the notification event.</param>
    /// <param name="value">An optional value associated with the Notification.</param>
    /// <param name="priority">An optional priority for the notification.</param>
    /// <param name="category">An optional category for the notification.</param>
    /// <param name="processName">An optional name of the process that triggered the notification.</param>
    /// <returns>True if notification returned successfully.</returns>
    public Task<bool> NotifyAsync(string notificationMessage, object? value = null, int? priority = null, string? category = null, string? processName = null);

    /// <summary>
    /// Sets the status of this system.
    /// </summary>
    /// <param name="currentStatus">The current status.</param>
    /// <param name="message">The message associated with the current statuse.</param>
    /// <param name="error">True if the status is as a result of an error.</param>
    /// <returns>True if status update was successful.</returns>
    public Task<bool> SetStatusAsync(CurrentStatus currentStatus, string? message = null, bool error = false);

    /// <summary>
    /// Ensures that the system is registered on the server.
    /// </summary>
    /// <returns>True if the system is registered.</returns>
    public Task<bool> EnsureSystemExistsAsync();

    /// <summary>
    /// Handles a notification on the server.
    /// </summary>
    /// <param name="notificationID">The notification's unique identifier.</param>
    /// <param name="handledMessage">The message to attach when handling the notification.</param>
    /// <param name="handledBy">The name of the person, system, or process handling the notification.</param>
    /// <returns>The number of notifications that were handled.</returns>
    /// <exception cref="MonitorServerException">Thrown if there was an error communicating with or logging on to the server.</exception>
    public Task<long> HandleNotificationAsync(long notificationID, string handledMessage, string handledBy);

    /// <summary>
    /// Handles all unhandled notifications on the server for the current system.
    /// </summary>
    /// <param name="handledMessage">The message to attach when handling the notification.</param>
    /// <param name="handledBy">The name of the person, system, or process handling the notification.</param>
    /// <param name="systemName">Optional name of the system for which to handle the notification.</param>
    /// <param name="category">Optional category to limit handling notifications to.</param>
    /// <returns>The number of notifications that were handled.</returns>
    /// <exception cref="MonitorServerException">Thrown if there was an error communicating with or logging on to the server.</exception>
    public Task<int> HandleNotificationBySystemAsync(string handledMessage, string handledBy, string systemName, string? category = null);

    /// <summary>
    /// Submits a status message that indicates the Watcher is still checking.
    /// </summary>
    /// <param name="watchId">The identifier of the Watch to report.</param>
    /// <param name="reportTime">The date and time that the report was created.</param>
    /// <param name="result">The result to report.</param>
    /// <returns>True if status update was successful.</returns>
    public Task<bool> WatchReport(Guid watchId, DateTime reportTime, string result);
}
