// Part of the in-memory stand-in for the monitoring server, not the server itself (see Program.cs).
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;
using Monitor.Shared.SystemStatuses;
using Monitor.Shared.WatchReports;

namespace Monitor.Stub;

/// <summary>
/// Everything the stand-in server holds, in memory only. The server answers one request at a time,
/// so nothing here is locked.
/// </summary>
public class MonitorStore
{
    public long LastNotificationId { get; set; }
    public List<Notification> Notifications { get; } = [];
    public List<NotificationSetup> Setups { get; } = [];
    public List<SystemStatus> Statuses { get; } = [];
    public List<WatchReport> WatchReports { get; } = [];
    public List<Server> Servers { get; } = [];
    public List<ServerEnvironment> Environments { get; } = [];
    public List<ServerGroup> Groups { get; } = [];

    /// <summary>
    /// The registered agents by machine name: the secret each sends as its key, and its server row.
    /// </summary>
    public Dictionary<string, (string Secret, string ServerId)> Agents { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Every reading the agents sent, each under its server's id.
    /// </summary>
    public List<IServerInfo> Readings { get; } = [];
}
