namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Whether one service is running.
/// </summary>
public class ServiceState
{
    /// <summary>
    /// Gets or sets the name of the service.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the service is running.
    /// </summary>
    public bool IsRunning { get; set; }
}
