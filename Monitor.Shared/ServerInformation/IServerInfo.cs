namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Interface representing a point in time reading tied to a single server.
/// </summary>
public interface IServerInfo
{
    /// <summary>
    /// Gets or sets the unique identifier of the reading.
    /// </summary>
    string Id { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the server the reading belongs to.
    /// </summary>
    string ServerId { get; set; }

    /// <summary>
    /// Gets or sets the date and time the reading was taken, in UTC.
    /// </summary>
    DateTime Timestamp { get; set; }
}
