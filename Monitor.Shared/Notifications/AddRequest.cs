/*
 * Carries one reported notification. The names and message default to empty strings, while value,
 * category and priority stay null when not given. Validate throws ArgumentException for the first
 * of application, system or message that is null, empty or whitespace, in that order. Process name
 * is not checked.
 */
using Monitor.Shared.General;

namespace Monitor.Shared.Notifications
{
    public class AddRequest : ChangeRequest
    {
        public string ApplicationName { get; set; } = string.Empty;
        public string SystemName { get; set; } = string.Empty;
        public string ProcessName { get; set; } = string.Empty;
        public string NotificationMessage { get; set; } = string.Empty;

        public string? Value { get; set; }

        public string? Category { get; set; }

        public int? Priority { get; set; }

        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(ApplicationName))
                throw new ArgumentException("ApplicationName must be set", nameof(ApplicationName));
            if (string.IsNullOrWhiteSpace(SystemName))
                throw new ArgumentException("SystemName must be set", nameof(SystemName));
            if (string.IsNullOrWhiteSpace(NotificationMessage))
                throw new ArgumentException("NotificationMessage must be set", nameof(NotificationMessage));
        }
        public override string ToString()
        {
            // Process name, value, category and priority are left out, so two requests that differ
            // only there print alike.
            return $"{ApplicationName}|{SystemName}|{NotificationMessage}";
        }

    }

}  // End Namespace Monitor.Shared.Notifications
