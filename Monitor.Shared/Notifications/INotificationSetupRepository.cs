namespace Monitor.Shared.Notifications;

/// <summary>
/// Provides storage for <see cref="NotificationSetup"/> instances.
/// </summary>
public interface INotificationSetupRepository
{
    /// <summary>
    /// Gets all notification setups.
    /// </summary>
    /// <returns>The notification setups.</returns>
    Task<List<NotificationSetup>> ListAsync();

    /// <summary>
    /// Gets a notification setup by its composite key.
    /// </summary>
    /// <param name="applicationName">The application name.</param>
    /// <param name="systemName">The system name.</param>
    /// <param name="processName">The process name.</param>
    /// <returns>The matching setup, or null if not found.</returns>
    Task<NotificationSetup?> GetAsync(string applicationName, string systemName, string processName);

    /// <summary>
    /// Resolves the best setup for the supplied values, walking up the specificity tree when an
    /// exact match is not found.
    /// </summary>
    /// <param name="applicationName">The application name.</param>
    /// <param name="systemName">The system name.</param>
    /// <param name="processName">The process name.</param>
    /// <returns>The most specific matching setup, or null if none found.</returns>
    Task<NotificationSetup?> ResolveAsync(string applicationName, string systemName, string processName);

    /// <summary>
    /// Adds a notification setup.
    /// </summary>
    /// <param name="setup">The setup to add.</param>
    /// <returns>The saved setup.</returns>
    Task<NotificationSetup> AddAsync(NotificationSetup setup);

    /// <summary>
    /// Updates a notification setup.
    /// </summary>
    /// <param name="setup">The setup to update.</param>
    /// <returns>The saved setup.</returns>
    Task<NotificationSetup> UpdateAsync(NotificationSetup setup);

    /// <summary>
    /// Deletes a notification setup by its composite key.
    /// </summary>
    /// <param name="applicationName">The application name.</param>
    /// <param name="systemName">The system name.</param>
    /// <param name="processName">The process name.</param>
    Task DeleteAsync(string applicationName, string systemName, string processName);
}
