namespace Monitor.Shared.SystemStatuses;

/// <summary>
/// Enumeration of possible current status values for a system.
/// </summary>
public enum CurrentStatus
{
    /// <summary>
    /// The system is currently stopped.
    /// </summary>
    Stopped,

    /// <summary>
    /// The system is currently being run in a batch process.
    /// </summary>
    Batch,

    /// <summary>
    /// The system is currently running.
    /// </summary>
    Running,

    /// <summary>
    /// The system is malfunctioning.
    /// </summary>
    Disabled = 9,
}
