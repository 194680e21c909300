namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A snapshot of a server's machine.
/// </summary>
public class MachineInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }
}
