using Monitor.Shared.General;

namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A named group that servers are placed in.
/// </summary>
public class ServerGroup : ISelectItem
{
    /// <summary>
    /// Gets or sets the unique identifier of the group.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the name of the group.
    /// </summary>
    public string Name { get; set; } = string.Empty;
}
