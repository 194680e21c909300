namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Interface representing an object carrying descriptive detail about a server.
/// </summary>
public interface IInfo
{
    /// <summary>
    /// Gets a description of the information, ready for display.
    /// </summary>
    /// <returns>The description.</returns>
    string Describe();
}
