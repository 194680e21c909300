using Monitor.Shared.General;
using System.Runtime.CompilerServices;

namespace Monitor.Shared.Notifications
{
    public static class NotificationRules
    {
        public const int DefaultPriority = 3;
        public const int MinimumPriority = 1;
        public const string DefaultCategory = "Default";
        public const string UnknownSystemName = "Unknown";
        public const string BlankSystemName = "Blank";

        /// <summary>
        /// What one report becomes: trimmed and cleaned, the message carrying the value
        /// dressed onto its end, and the defaults and clamps applied. Null for a message
        /// left blank, which is not a notification at all.
        /// </summary>
        public static NotificationDraft? Draft(AddRequest request, NotificationDefaults? defaults = null)
        {
            ArgumentNullException.ThrowIfNull(request);

            var applicationName = Trim(request.ApplicationName);
            var processName = Trim(request.ProcessName);
            // A null system name becomes "Unknown" and a blank one "Blank", so the two cases stay
            // distinguishable.
            var systemName = Trim(request.SystemName is not null ? request.SystemName : UnknownSystemName);
            if (systemName.Length == 0) systemName = BlankSystemName;
            var notificationMessage = Trim(request.NotificationMessage);
            if (notificationMessage.Length == 0) return null;
            if (request.Value is not null)
                notificationMessage = notificationMessage + "\"" + Trim(request.Value) + "\"";

            var category = request.Category;
            var priority = request.Priority;
            // The request's own values win. Defaults fill only the gaps it leaves.
            if (defaults is not null)
            {
                category ??= defaults.Category;
                priority ??= defaults.Priority;
            }
            // An unset priority becomes 3, and zero or negative is raised to 1, e.g. -2 gives 1.
            priority = System.Math.Max(priority ?? DefaultPriority, MinimumPriority);
            category = Trim(category ?? DefaultCategory);

            return new NotificationDraft
            {
                ApplicationName = applicationName,
                SystemName = systemName,
                ProcessName = processName,
                NotificationMessage = notificationMessage,
                Category = category,
                Priority = priority.Value,
                DedupKey = DedupKeyFor(applicationName, systemName, processName, category, notificationMessage),
                ShowMinutesAfterHandled = defaults?.ShowMinutesAfterHandled
            };
        }

        /// <summary>
        /// The notification's identity: two reports with the same key are the same thing
        /// happening again. Escaped so a separator in a part cannot forge another key.
        /// </summary>
        public static string DedupKeyFor(string? applicationName, string? systemName, string? processName,
            string? category, string? notificationMessage)
        {
            const char separator = '|';
            var parts = new[]
            {
                Escape(applicationName), Escape(systemName), Escape(processName),
                Escape(category), Escape(notificationMessage)
            };
            // Lower-cased, so keys ignore case. For example, "App" and "Sys|1" lead to
            // "app|sys\|1|…".
            return string.Join(separator, parts).ToLowerInvariant();
        }

        /// <summary>What a returning report may raise the standing notification's priority to:
        /// never lower, so traffic valued low coming back cannot turn a well-valued one down.</summary>
        public static int MergePriority(int existing, int incoming) => System.Math.Max(existing, incoming);

        private static string Trim(string? value) => (value ?? string.Empty).Trim();

        /// <summary>
        /// Backslashes are doubled first, so the backslash added before a pipe is not doubled
        /// again.
        /// </summary>
        private static string Escape(string? part) => (part ?? string.Empty).Replace("\\", "\\\\").Replace("|", "\\|");
    }
}
