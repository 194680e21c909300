namespace Monitor.Shared.ServerInformation;

/// <summary>
/// What an agent sends to register its machine.
/// </summary>
public class AgentRegistrationRequest
{
    /// <summary>
    /// Gets or sets the name of the agent's machine.
    /// </summary>
    public string MachineName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the secret the agent registers with and then sends as its key.
    /// </summary>
    public string AgentSecret { get; set; } = string.Empty;
}
