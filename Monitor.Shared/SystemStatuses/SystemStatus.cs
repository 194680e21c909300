namespace Monitor.Shared.SystemStatuses;

/// <summary>
/// The status a system last reported.
/// </summary>
public class SystemStatus
{
    /// <summary>
    /// Gets or sets the name of the application managing the system.
    /// </summary>
    public string ApplicationName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the name of the system.
    /// </summary>
    public string SystemName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the status of the system.
    /// </summary>
    public CurrentStatus CurrentStatus { get; set; }

    /// <summary>
    /// Gets or sets the message that goes with the status.
    /// </summary>
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the status is the result of an error.
    /// </summary>
    public bool Error { get; set; }
}
