namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A machine that is monitored, with the group and environment it belongs to.
/// </summary>
public class Server
{
    /// <summary>
    /// Gets or sets the unique identifier of the server.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the machine name.
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the identifier of the server's group, empty when it has none.
    /// </summary>
    public string ServerGroupId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the identifier of the server's environment, empty when it has none.
    /// </summary>
    public string ServerEnvironmentId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether the server is no longer in use.
    /// </summary>
    public bool Inactive { get; set; }

    /// <summary>
    /// Gets or sets the broad category of the device.
    /// </summary>
    public DeviceType DeviceType { get; set; }
}
