namespace Monitor.Shared.ServerInformation;

/// <summary>
/// How current a server's reporter is, judged from the last report.
/// </summary>
public enum AgentActivity
{
    /// <summary>
    /// No report has been received within the silent threshold.
    /// </summary>
    Unknown,

    /// <summary>
    /// Reports are arriving on schedule.
    /// </summary>
    Ok,

    /// <summary>
    /// The last report is older than expected; the reporter may have stopped.
    /// </summary>
    Stale,

    /// <summary>
    /// No report has been received in a long while.
    /// </summary>
    Quiet,
}
