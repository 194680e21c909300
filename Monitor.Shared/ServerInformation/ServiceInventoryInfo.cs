namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A server's service inventory.
/// </summary>
public class ServiceInventoryInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }
}
