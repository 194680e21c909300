using Monitor.Shared.General;

namespace Monitor.Shared.SystemStatuses;

/// <summary>
/// Asks for a system to be added.
/// </summary>
public class AddRequest : ChangeRequest
{
    /// <summary>
    /// Gets or sets the name of the application managing the system.
    /// </summary>
    public string ApplicationName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the name of the system.
    /// </summary>
    public string SystemName { get; set; } = string.Empty;
}
