namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="CurrentInfo"/> instances.
/// </summary>
public interface ICurrentInfoRepository
{
    /// <summary>
    /// Adds current information.
    /// </summary>
    /// <param name="currentInfo">The current information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(CurrentInfo currentInfo);

    /// <summary>
    /// Gets all current information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The current information recorded for the server.</returns>
    Task<List<CurrentInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest current information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest current information, or null if there are no results.</returns>
    Task<CurrentInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the current information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the current information.</param>
    /// <returns>The requested current information, or null if there are no results.</returns>
    Task<CurrentInfo?> GetAsync(string id);
}
