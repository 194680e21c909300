namespace Monitor.Shared.SystemStatuses;

/// <summary>
/// Provides storage for <see cref="SystemStatus"/> instances.
/// </summary>
public interface ISystemStatusRepository
{
    /// <summary>
    /// Gets all SystemStatus objects.
    /// </summary>
    /// <returns>The SystemStatus objects.</returns>
    Task<List<SystemStatus>> ListAsync();

    /// <summary>
    /// Gets a SystemStatus object.
    /// </summary>
    /// <param name="applicationName">The name of the application managing the system.</param>
    /// <param name="systemName">The name of the system.</param>
    /// <returns>The requested SystemStatus, or null if it's not found.</returns>
    Task<SystemStatus?> GetAsync(string applicationName, string systemName);

    /// <summary>
    /// Checks if a SystemStatus object exists in the store.
    /// </summary>
    /// <param name="applicationName">The name of the application managing the system.</param>
    /// <param name="systemName">The name of the system.</param>
    /// <returns>True if the SystemStatus object exists.</returns>
    Task<bool> ExistsAsync(string applicationName, string systemName);

    /// <summary>
    /// Ensures that a SystemStatus object exists in the store for the supplied system.
    /// </summary>
    /// <param name="applicationName">The name of the application managing the system.</param>
    /// <param name="systemName">The name of the system.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task EnsureExistsAsync(string applicationName, string systemName);

    /// <summary>
    /// Updates a SystemStatus in the store.
    /// </summary>
    /// <param name="updateRequest">The request to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task<SystemStatus> UpdateAsync(UpdateRequest updateRequest);

    /// <summary>
    /// Sets the status of a system in the store.
    /// </summary>
    /// <param name="setStatusRequest">The request to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task<SystemStatus> SetStatusAsync(SetStatusRequest setStatusRequest);

    /// <summary>
    /// Deletes a SystemStatus from the store.
    /// </summary>
    /// <param name="deleteRequest">The request for deletion.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task DeleteAsync(DeleteRequest deleteRequest);

    /// <summary>
    /// Adds a SystemStatus to the store.
    /// </summary>
    /// <param name="addRequest">The add system status request.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task<SystemStatus> AddAsync(AddRequest addRequest);

    /// <summary>
    /// Imports a system status item into the store.
    /// </summary>
    /// <param name="systemStatus">The status item.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task ImportAsync(SystemStatus systemStatus);

    /// <summary>
    /// Updates a SystemStatus in the store while logging errors.
    /// </summary>
    /// <param name="updateRequest">The request to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task UpdateSafeAsync(UpdateRequest updateRequest);

    /// <summary>
    /// Sets the status of a system in the store.
    /// </summary>
    /// <param name="setStatusRequest">The request to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task SetStatusSafeAsync(SetStatusRequest setStatusRequest);

    /// <summary>
    /// Deletes a SystemStatus from the store.
    /// </summary>
    /// <param name="deleteRequest">The request for deletion.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task DeleteSafeAsync(DeleteRequest deleteRequest);

    /// <summary>
    /// Adds a SystemStatus to the store.
    /// </summary>
    /// <param name="addRequest">The add system status request.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddSafeAsync(AddRequest addRequest);
}
