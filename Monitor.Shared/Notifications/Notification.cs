/*
 * Holds a stored notification with its dedup key, seen counts, handling fields and display timing.
 * ManualHandle says whether a user may still handle it by hand: never for the System or
 * Orchestration types, and otherwise only while it is unhandled. ShowOnFilter matches a free-text
 * filter against the message, names, category and type. The filter may carry a scope prefix such
 * as "app:".
 */
using System.Text.RegularExpressions;

namespace Monitor.Shared.Notifications
{
    public class Notification
    {
        public long NotificationID { get; set; }

        public string ApplicationName { get; set; } = string.Empty;

        public string SystemName { get; set; } = string.Empty;

        public string ProcessName { get; set; } = string.Empty;

        public string NotificationMessage { get; set; } = string.Empty;

        public bool IsHandled { get; set; }

        public DateTime FirstSeen { get; set; }

        public DateTime LastSeen { get; set; }

        public int SeenCount { get; set; }

        public string DedupKey { get; set; } = string.Empty;

        public string SystemNameKey { get; set; } = string.Empty;

        public string NotificationType { get; set; } = string.Empty;

        public int? ShowMinutesAfterHandled { get; set; }

        public DateTime? ShowUntil { get; set; }

        public string Category { get; set; } = string.Empty;

        public string? HandledMessage { get; set; }

        public DateTime? HandledDate { get; set; }

        public string? HandledBy { get; set; }

        public DateTime? IgnoreUntil { get; set; }

        public int Priority { get; set; }

        public int? SetupID { get; set; }

        public override string ToString()
        {
            return $"[{NotificationID}] {SystemName} {NotificationMessage}";
        }

        public bool ManualHandle()
        {
#pragma warning disable S2589
            // The type check ignores case, so "system" also blocks manual handling.
            if (NotificationType.Equals("System", StringComparison.InvariantCultureIgnoreCase)) return false;
            if (NotificationType.Equals("Orchestration", StringComparison.InvariantCultureIgnoreCase)) return false;
#pragma warning restore S2589
            return IsHandled == false;
        }

        public bool ShowOnFilter(string filter)
        {
            // A null or empty filter shows everything. A whitespace-only filter skips this check
            // and is searched as a term.
            if (string.IsNullOrEmpty(filter)) return true;

            // Search is searched with search:term. If term is found with search: prefix "term" will be lifted out 
            var theRegex = new Regex("^([a-zA-Z]+):(.*)$");
            // Only letters may come before the first colon. "C:\temp" therefore gets scope "c",
            // while "10:30" does not match and is searched whole.
            Match match = theRegex.Match(filter);
            string searchTerm = filter;
            string? searchScope = null;
            bool defaultSearch = true;

            if (match.Success)
            {
                // The scope is lowercased and cut to three letters, so "Application:" and "apps:"
                // both select "app", and "message:" becomes "mes".
                searchScope = match.Groups[1].Value.ToLower();

                if (searchScope.Length > 3)
                    searchScope = searchScope.Substring(0, 3);

                // The term is trimmed only in the scoped case, so "sys: web01 " searches "web01".
                // An empty term, as in "app:", matches any notification.
                searchTerm = match.Groups[2].Value.Trim();
                defaultSearch = false;
            }

            // An unknown scope such as "foo:" leaves every flag false, so the notification is
            // hidden.
            var searchInMessage = defaultSearch || (searchScope == "msg" || searchScope == "mes");
            var searchInApp = defaultSearch || (searchScope == "app");
            var searchInSys = defaultSearch || (searchScope == "sys");
            var searchInProc = defaultSearch || (searchScope == "pro");
            var searchInType = defaultSearch || (searchScope == "typ");
            var searchInCategory = defaultSearch || (searchScope == "cat");

            // Only the message is matched anywhere inside; the other fields must start with the
            // term. "disk" finds "Low disk space", but "01" does not match system "web01".
            if (searchInMessage && NotificationMessage.Contains(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;
            if (searchInApp && ApplicationName.StartsWith(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;
            if (searchInSys && SystemName.StartsWith(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;
            if (searchInProc && ProcessName.StartsWith(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;
            if (searchInCategory && Category.StartsWith(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;
            if (searchInType && NotificationType.StartsWith(searchTerm, StringComparison.InvariantCultureIgnoreCase)) return true;

            return false;
        }
    }
}
