namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides access to the latest reading of a piece of telemetry for many servers at once.
/// </summary>
/// <typeparam name="T">The type of telemetry read.</typeparam>
public interface ITelemetryBulkRead<T>
    where T : IServerInfo
{
    /// <summary>
    /// Gets the latest reading for each supplied server.
    /// </summary>
    /// <param name="serverIds">The identifiers of the servers to read.</param>
    /// <returns>The latest reading for each server that has one, keyed by server identifier.</returns>
    Task<Dictionary<string, T>> GetLatestForServersAsync(IReadOnlyCollection<string> serverIds);
}
