namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for server activity.
/// </summary>
public interface IServerActivityRepository
{
    /// <summary>
    /// Records that a report was received from a server, creating the activity
    /// record or refreshing the ip and user when supplied.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <param name="whenUtc">The date and time of the report, in UTC.</param>
    /// <param name="publicIp">The public ip address, if known for this report.</param>
    /// <param name="loggedInUser">The user logged in, if known for this report.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task RecordReportAsync(string serverId, DateTime whenUtc, string? publicIp = null, string? loggedInUser = null);
}
