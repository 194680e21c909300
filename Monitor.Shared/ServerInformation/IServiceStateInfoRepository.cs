namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="ServiceStateInfo"/> instances.
/// </summary>
public interface IServiceStateInfoRepository
{
    /// <summary>
    /// Adds service state information.
    /// </summary>
    /// <param name="serviceStateInfo">The service state information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(ServiceStateInfo serviceStateInfo);

    /// <summary>
    /// Gets all service state information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The service state information recorded for the server.</returns>
    Task<List<ServiceStateInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest service state information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest service state information, or null if there are no results.</returns>
    Task<ServiceStateInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the service state information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the service state information.</param>
    /// <returns>The requested service state information, or null if there are no results.</returns>
    Task<ServiceStateInfo?> GetAsync(string id);
}
