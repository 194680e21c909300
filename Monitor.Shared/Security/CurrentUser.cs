namespace Monitor.Shared.Security
{
    /// <summary>
    /// The signed-in user: who it is, the roles they hold, and the per-capability answers.
    /// </summary>
    public class CurrentUser
    {
        public bool IsAuthenticated { get; set; }
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Starts as an empty array rather than null, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public string[] Roles { get; set; } = Array.Empty<string>();

        public bool IsKiosk { get; set; }

        public bool CanViewMonitor { get; set; }
        public bool CanManageNotifications { get; set; }
        public bool CanViewServerInformation { get; set; }
        public bool CanAdminister { get; set; }
    }
}
