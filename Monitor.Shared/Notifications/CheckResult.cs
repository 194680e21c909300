/*
 * Holds a count of notifications and a service response time, both as plain integers.
 */
namespace Monitor.Shared.Notifications
{
    public record CheckResult
    {
        public int NumberOfNotifications { get; set; }
        public int ServiceResponseTime { get; set; }
    }


}  // End Namespace Monitor.Shared.Notifications
