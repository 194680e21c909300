namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Whether a server's services are running.
/// </summary>
public class ServiceStateInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Gets or sets the state of each service.
    /// </summary>
    public List<ServiceState> States { get; set; } = [];
}
