using Monitor.Shared.General;

namespace Monitor.Shared.SystemStatuses;

/// <summary>
/// Asks for a system's status and message to be changed.
/// </summary>
public class UpdateRequest : ChangeRequest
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
}
