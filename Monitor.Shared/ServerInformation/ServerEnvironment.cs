using Monitor.Shared.General;

namespace Monitor.Shared.ServerInformation;

/// <summary>
/// A named environment that servers are placed in.
/// </summary>
public class ServerEnvironment : ISelectItem
{
    /// <summary>
    /// Gets or sets the unique identifier of the environment.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the name of the environment.
    /// </summary>
    public string Name { get; set; } = string.Empty;
}
