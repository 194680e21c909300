namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="HardwareInfo"/> instances.
/// </summary>
public interface IHardwareInfoRepository
{
    /// <summary>
    /// Adds hardware information.
    /// </summary>
    /// <param name="hardwareInfo">The hardware information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(HardwareInfo hardwareInfo);

    /// <summary>
    /// Gets all hardware information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The hardware information recorded for the server.</returns>
    Task<List<HardwareInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest hardware information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest hardware information, or null if there are no results.</returns>
    Task<HardwareInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the hardware information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the hardware information.</param>
    /// <returns>The requested hardware information, or null if there are no results.</returns>
    Task<HardwareInfo?> GetAsync(string id);
}
