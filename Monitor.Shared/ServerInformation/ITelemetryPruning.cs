namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides the queries and deletions used to keep a growing telemetry collection in check.
/// </summary>
public interface ITelemetryPruning
{
    /// <summary>
    /// Gets the name of the telemetry, for use in logs.
    /// </summary>
    string TelemetryName { get; }

    /// <summary>
    /// Gets the identifier of every server with at least one reading.
    /// </summary>
    Task<IReadOnlyList<string>> GetServerIdsAsync();

    /// <summary>
    /// Gets the identifier of the most recent reading for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The identifier of the latest reading, or null if there are none.</returns>
    Task<string?> GetLatestIdAsync(string serverId);

    /// <summary>
    /// Gets the timestamp of the most recent reading for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The timestamp of the latest reading, in UTC, or null if there are none.</returns>
    Task<DateTime?> GetLatestTimestampAsync(string serverId);

    /// <summary>
    /// Deletes every reading for a server older than a cutoff, optionally sparing one reading.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <param name="cutoffUtc">Readings older than this, in UTC, are deleted.</param>
    /// <param name="exceptId">A reading that must be kept even if it is older than the cutoff.</param>
    /// <returns>The number of readings deleted.</returns>
    Task<int> DeleteOlderThanAsync(string serverId, DateTime cutoffUtc, string? exceptId);

    /// <summary>
    /// Deletes every reading for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The number of readings deleted.</returns>
    Task<int> DeleteForServerAsync(string serverId);
}
