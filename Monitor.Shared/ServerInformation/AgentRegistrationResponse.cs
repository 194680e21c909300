namespace Monitor.Shared.ServerInformation;

/// <summary>
/// What the server answers a registration with.
/// </summary>
public class AgentRegistrationResponse
{
    /// <summary>
    /// Gets or sets the identifier of the server the machine is registered under.
    /// </summary>
    public string ServerId { get; set; } = string.Empty;
}
