namespace Monitor.Shared.Security;

/// <summary>
/// The roles a person can hold.
/// </summary>
public static class MonitorRoles
{
    /// <summary>
    /// An administrator: every scope.
    /// </summary>
    public const string Administrator = "Administrator";

    /// <summary>
    /// An ordinary user: every scope but administration.
    /// </summary>
    public const string User = "User";
}
