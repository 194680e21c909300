/*
 * Describes notification defaults scoped by application, system and process, where an empty part
 * means any. KeyFor turns a scope into a lowercase lookup key, and ResolutionOrder lists the keys
 * for one scope from most to least specific.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Notifications
{
    public class NotificationSetup
    {
        public const string PathWildcard = "-";

        public string Id { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public string SystemName { get; set; } = string.Empty;
        public string ProcessName { get; set; } = string.Empty;
        public string DefaultCategory { get; set; } = string.Empty;
        public int DefaultPriority { get; set; } = NotificationRules.DefaultPriority;
        public int? ShowMinutesAfterHandled { get; set; }
        public int? Priority4AfterMinutes { get; set; }
        public int? Priority3AfterMinutes { get; set; }
        public int? Priority2AfterMinutes { get; set; }
        public int? Priority1AfterMinutes { get; set; }
        public int? Priority4AfterCount { get; set; }
        public int? Priority3AfterCount { get; set; }
        public int? Priority2AfterCount { get; set; }
        public int? Priority1AfterCount { get; set; }

        public NotificationDefaults ToDefaults()
        {
            return new NotificationDefaults(DefaultCategory, DefaultPriority, ShowMinutesAfterHandled);
        }

        /// <summary>
        /// Whitespace-only parts read as "any", e.g. ("Billing", "", "") gives "Billing / any
        /// system / any process".
        /// </summary>
        public string Scope()
        {
            var parts = new List<string>
            {
                string.IsNullOrWhiteSpace(ApplicationName) ? "any application" : ApplicationName,
                string.IsNullOrWhiteSpace(SystemName) ? "any system" : SystemName,
                string.IsNullOrWhiteSpace(ProcessName) ? "any process" : ProcessName
            };

            return string.Join(" / ", parts);
        }

        public override string ToString()
        {
            return $"{Scope()} -> {DefaultCategory}/{DefaultPriority}";
        }

        /// <summary>
        /// Parts are joined with '|', so Escape doubles backslashes before escaping pipes; the
        /// other order would double the backslash a pipe escape just added. The key is lowercased
        /// but not trimmed, e.g. ("App", "A|B", "") gives app|a\|b| as the key.
        /// </summary>
        public static string KeyFor(string applicationName, string systemName, string processName)
        {
            return $"{Escape(applicationName)}|{Escape(systemName)}|{Escape(processName)}".ToLowerInvariant();
        }

        /// <summary>
        /// Trims each part, then lists exact, application and system, application only, system
        /// only, then the all-empty global key; Distinct drops repeats caused by empty parts, e.g.
        /// ("App", "", "") leaves just "app||" and "||".
        /// </summary>
        public static IReadOnlyList<string> ResolutionOrder(string applicationName, string systemName, string processName)
        {
            var application = (applicationName ?? string.Empty).Trim();
            var system = (systemName ?? string.Empty).Trim();
            var process = (processName ?? string.Empty).Trim();

            return new[]
                {
                    KeyFor(application, system, process),
                    KeyFor(application, system, string.Empty),
                    KeyFor(application, string.Empty, string.Empty),
                    KeyFor(string.Empty, system, string.Empty),
                    KeyFor(string.Empty, string.Empty, string.Empty)
                }
                .Distinct()
                .ToList();
        }

        private static string Escape(string part)
        {
            return (part ?? string.Empty).Replace("\\", "\\\\").Replace("|", "\\|");
        }
    }
}
