namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="SoftwareInfo"/> instances.
/// </summary>
public interface ISoftwareInfoRepository
{
    /// <summary>
    /// Adds software information.
    /// </summary>
    /// <param name="softwareInfo">The software information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(SoftwareInfo softwareInfo);

    /// <summary>
    /// Gets all software information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The software information recorded for the server.</returns>
    Task<List<SoftwareInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest software information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest software information, or null if there are no results.</returns>
    Task<SoftwareInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the software information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the software information.</param>
    /// <returns>The requested software information, or null if there are no results.</returns>
    Task<SoftwareInfo?> GetAsync(string id);
}
