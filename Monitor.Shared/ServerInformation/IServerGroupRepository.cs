namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="ServerGroup"/> instances.
/// </summary>
public interface IServerGroupRepository
{
    /// <summary>
    /// Gets all server groups.
    /// </summary>
    /// <returns>The server groups.</returns>
    Task<List<ServerGroup>> GetAsync();

    /// <summary>
    /// Gets the server group with the given identifier.
    /// </summary>
    /// <param name="serverGroupId">The identifier of the server group.</param>
    /// <returns>The requested server group, or null if there are no results.</returns>
    Task<ServerGroup?> GetAsync(string serverGroupId);

    /// <summary>
    /// Adds a server group.
    /// </summary>
    /// <param name="serverGroup">The server group to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(ServerGroup serverGroup);

    /// <summary>
    /// Updates a server group.
    /// </summary>
    /// <param name="serverGroup">The server group to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task UpdateAsync(ServerGroup serverGroup);

    /// <summary>
    /// Deletes the server group with the given identifier.
    /// </summary>
    /// <param name="serverGroupId">The identifier of the server group.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task DeleteAsync(string serverGroupId);
}
