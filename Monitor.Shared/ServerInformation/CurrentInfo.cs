namespace Monitor.Shared.ServerInformation;

/// <summary>
/// The latest point-in-time readings of a server.
/// </summary>
public class CurrentInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }
}
