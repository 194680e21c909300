namespace Monitor.Shared.Alerting;

/// <summary>
/// The enumeration of alert condition types.
/// </summary>
public enum AlertConditionType
{
    /// <summary>
    /// One or more named services are not running on the server.
    /// </summary>
    ServiceStopped,

    /// <summary>
    /// A drive's free space has fallen below the configured threshold.
    /// </summary>
    DiskSpaceLow,
}
