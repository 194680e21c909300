namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A snapshot of a server's hardware.
/// </summary>
public class HardwareInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }
}
