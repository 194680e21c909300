namespace Monitor.Client.ServerInformation;

/// <summary>
/// The control center answered <c>409 Conflict</c> — the machine name is already registered to a different agent
/// secret.
/// </summary>
public class AgentNameTakenException : Exception
{
    /// <summary>
    /// Creates the exception for a refused registration.
    /// </summary>
    public AgentNameTakenException(string message) : base(message) { }
}
