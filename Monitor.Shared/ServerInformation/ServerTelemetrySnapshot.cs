namespace Monitor.Shared.ServerInformation;

/// <summary>
/// The latest telemetry of one server, as the alert conditions read it.
/// </summary>
public class ServerTelemetrySnapshot
{
    /// <summary>
    /// Gets or sets the latest resource reading, or null when none has been received.
    /// </summary>
    public ResourceInfo? Resource { get; set; }

    /// <summary>
    /// Gets or sets the latest service states, or null when none have been received.
    /// </summary>
    public ServiceStateInfo? ServiceStates { get; set; }
}
