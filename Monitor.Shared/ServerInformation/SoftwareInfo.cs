namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A server's software inventory.
/// </summary>
public class SoftwareInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }
}
