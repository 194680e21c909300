namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="ServerEnvironment"/> instances.
/// </summary>
public interface IServerEnvironmentRepository
{
    /// <summary>
    /// Gets all server environments.
    /// </summary>
    /// <returns>The server environments.</returns>
    Task<List<ServerEnvironment>> GetAsync();

    /// <summary>
    /// Gets the server environment with the given identifier.
    /// </summary>
    /// <param name="environmentId">The identifier of the server environment.</param>
    /// <returns>The requested environment, or null if there are no results.</returns>
    Task<ServerEnvironment?> GetAsync(string environmentId);

    /// <summary>
    /// Adds a server environment.
    /// </summary>
    /// <param name="environment">The environment to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(ServerEnvironment environment);

    /// <summary>
    /// Updates a server environment.
    /// </summary>
    /// <param name="environment">The environment to update.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task UpdateAsync(ServerEnvironment environment);

    /// <summary>
    /// Deletes the server environment with the given identifier.
    /// </summary>
    /// <param name="environmentId">The identifier of the server environment.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task DeleteAsync(string environmentId);
}
