namespace Monitor.Shared.Security;

/// <summary>
/// The policies, as named in components and controllers.
/// </summary>
public static class MonitorPolicies
{
    /// <summary>
    /// Allows viewing the monitor pages.
    /// </summary>
    public const string ViewMonitor = "ViewMonitor";

    /// <summary>
    /// Allows maintaining notification rules.
    /// </summary>
    public const string ManageNotifications = "ManageNotifications";

    /// <summary>
    /// Allows handling notifications.
    /// </summary>
    public const string HandleNotifications = "HandleNotifications";

    /// <summary>
    /// Allows viewing server inventory, telemetry and resourcing.
    /// </summary>
    public const string ViewServerInformation = "ViewServerInformation";

    /// <summary>
    /// Allows maintaining the environments, groups, notification setups and registrations.
    /// </summary>
    public const string Administration = "Administration";

    /// <summary>
    /// Allows an agent to post telemetry and status; that agent's watchers.
    /// </summary>
    public const string IngestWatcherData = "IngestWatcherData";

    /// <summary>
    /// Allows a producer to post notifications, watch reports and system statuses.
    /// </summary>
    public const string IngestClientData = "IngestClientData";

    /// <summary>
    /// Allows a producer to set the status of a system, of its own system.
    /// </summary>
    public const string WriteSystemStatus = "WriteSystemStatus";

    /// <summary>
    /// Allows the demonstration dataset to be regenerated from a producer credential.
    /// </summary>
    public const string IngestAnyProducer = "IngestAnyProducer";
}
