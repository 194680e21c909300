namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="ResourceInfo"/> instances.
/// </summary>
public interface IResourceInfoRepository
{
    /// <summary>
    /// Adds resource information.
    /// </summary>
    /// <param name="resourceInfo">The resource information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(ResourceInfo resourceInfo);

    /// <summary>
    /// Gets all resource information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The resource information recorded for the server.</returns>
    Task<List<ResourceInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest resource information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest resource information, or null if there are no results.</returns>
    Task<ResourceInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the resource information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the resource information.</param>
    /// <returns>The requested resource information, or null if there are no results.</returns>
    Task<ResourceInfo?> GetAsync(string id);
}
