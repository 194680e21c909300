/*
 * Asks for the notifications of one system and category to be marked handled, with a message and
 * who handled them. Validate checks system, category, message and handler in that order, and
 * throws ArgumentException on the first that is null, empty or whitespace. Category starts as
 * NotificationRules.DefaultCategory, so it fails only when explicitly set blank.
 */
using Monitor.Shared.General;

namespace Monitor.Shared.Notifications
{
    public class HandleBySystemRequest : ChangeRequest
    {
        public string SystemName { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to NotificationRules.DefaultCategory.
        /// </summary>
        public string Category { get; set; } = NotificationRules.DefaultCategory;
        public string HandledMessage { get; set; } = string.Empty;
        public string HandledBy { get; set; } = string.Empty;

        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(SystemName))
                throw new ArgumentException("SystemName must be set", nameof(SystemName));
            if (string.IsNullOrWhiteSpace(Category))
                throw new ArgumentException("Category must be set", nameof(Category));
            if (string.IsNullOrWhiteSpace(HandledMessage))
                throw new ArgumentException("HandledMessage must be set", nameof(HandledMessage));
            if (string.IsNullOrWhiteSpace(HandledBy))
                throw new ArgumentException("HandledBy must be set", nameof(HandledBy));
        }
        public override string ToString()
        {
            // Joins the four fields with '|' in declaration order, e.g.
            // "web01|Default|restarted|ops".
            return $"{SystemName}|{Category}|{HandledMessage}|{HandledBy}";
        }
    }

}  // End Namespace Monitor.Shared.Notifications
