namespace Monitor.Shared.WatchReports;

/// <summary>
/// Repository for <see cref="WatchReport"/> data.
/// </summary>
public interface IWatchReportRepository
{
    /// <summary>
    /// Adds a new watch report.
    /// </summary>
    /// <param name="watchReport">The watch report to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(WatchReport watchReport);

    /// <summary>
    /// Get watch reports for a watch.
    /// </summary>
    /// <param name="watchId">The Guid representing the watch id.</param>
    /// <returns>The watch reports.</returns>
    Task<List<WatchReport>> GetForWatchAsync(Guid watchId);
}
