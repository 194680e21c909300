namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A server's resource reading.
/// </summary>
public class ResourceInfo : IServerInfo
{
    /// <inheritdoc />
    public string Id { get; set; } = string.Empty;

    /// <inheritdoc />
    public string ServerId { get; set; } = string.Empty;

    /// <inheritdoc />
    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Gets or sets the disks read.
    /// </summary>
    public List<DiskInfo> Disks { get; set; } = [];
}
