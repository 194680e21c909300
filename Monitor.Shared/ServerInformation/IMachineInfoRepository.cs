namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="MachineInfo"/> instances.
/// </summary>
public interface IMachineInfoRepository
{
    /// <summary>
    /// Adds machine information.
    /// </summary>
    /// <param name="machineInfo">The machine information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(MachineInfo machineInfo);

    /// <summary>
    /// Gets all machine information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The machine information recorded for the server.</returns>
    Task<List<MachineInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest machine information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest machine information, or null if there are no results.</returns>
    Task<MachineInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the machine information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the machine information.</param>
    /// <returns>The requested machine information, or null if there are no results.</returns>
    Task<MachineInfo?> GetAsync(string id);
}
