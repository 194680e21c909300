namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="ServiceInventoryInfo"/> instances.
/// </summary>
public interface IServiceInventoryInfoRepository
{
    /// <summary>
    /// Adds a service inventory.
    /// </summary>
    /// <param name="serviceInventoryInfo">The service inventory to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(ServiceInventoryInfo serviceInventoryInfo);

    /// <summary>
    /// Gets all service inventories for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The service inventories recorded for the server.</returns>
    Task<List<ServiceInventoryInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest service inventory for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest service inventory, or null if there are no results.</returns>
    Task<ServiceInventoryInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the service inventory with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the service inventory.</param>
    /// <returns>The requested service inventory, or null if there are no results.</returns>
    Task<ServiceInventoryInfo?> GetAsync(string id);
}
