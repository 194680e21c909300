namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="Server"/> instances.
/// </summary>
public interface IServerRepository
{
    /// <summary>
    /// Gets all servers.
    /// </summary>
    /// <returns>The servers.</returns>
    Task<List<Server>> GetAsync();

    /// <summary>
    /// Gets the server with the given identifier.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The requested server, or null if there are no results.</returns>
    Task<Server?> GetAsync(string serverId);

    /// <summary>
    /// Adds a server.
    /// </summary>
    /// <param name="server">The server to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(Server server);

    /// <summary>
    /// Updates a server.
    /// </summary>
    /// <param name="server">The server to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task UpdateAsync(Server server);

    /// <summary>
    /// Deletes the server with the given identifier.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task DeleteAsync(string serverId);

    /// <summary>
    /// Gets the servers belonging to an environment.
    /// </summary>
    /// <param name="environmentId">The identifier of the environment.</param>
    /// <returns>The matching servers.</returns>
    Task<List<Server>> GetByEnvironmentAsync(string environmentId);

    /// <summary>
    /// Gets the servers belonging to a group.
    /// </summary>
    /// <param name="serverGroupId">The identifier of the server group.</param>
    /// <returns>The matching servers.</returns>
    Task<List<Server>> GetByServerGroupAsync(string serverGroupId);

    /// <summary>
    /// Gets the server with the given name.
    /// </summary>
    /// <param name="serverName">The name of the server.</param>
    /// <returns>The matching server, or null if there are no results.</returns>
    Task<Server?> GetByNameAsync(string serverName);
}
