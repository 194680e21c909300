namespace Monitor.Shared.WatchReports;

/// <summary>
/// A stored report of a watcher.
/// </summary>
public class WatchReport
{
    /// <summary>
    /// Gets or sets the identifier of the watch.
    /// </summary>
    public Guid WatchId { get; set; }

    /// <summary>
    /// Gets or sets the date and time the report was created.
    /// </summary>
    public DateTime ReportTime { get; set; }

    /// <summary>
    /// Gets or sets the result reported.
    /// </summary>
    public string Result { get; set; } = string.Empty;
}
