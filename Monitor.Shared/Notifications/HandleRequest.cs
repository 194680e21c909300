/*
 * Asks for one notification, picked by its id, to be marked handled with a message and who did it.
 * Validate throws ArgumentException for an id of zero or less, then for a blank message or
 * handler.
 */
using Monitor.Shared.General;

namespace Monitor.Shared.Notifications
{
    public class HandleRequest : ChangeRequest
    {
        public long NotificationID { get; set; }
        public string HandledMessage { get; set; } = string.Empty; // Cannot be null or blank
        public string HandledBy { get; set; } = string.Empty; // Cannot be null or blank
        public void Validate()
        {
            if (NotificationID <= 0)
                throw new ArgumentException("NotificationID must be set", nameof(NotificationID));
            if (string.IsNullOrWhiteSpace(HandledMessage))
                throw new ArgumentException("HandledMessage must be set", nameof(HandledMessage));
            if (string.IsNullOrWhiteSpace(HandledBy))
                throw new ArgumentException("HandledBy must be set", nameof(HandledBy));
        }

        public override string ToString()
        {
            // Prints as "id|message|handler", e.g. "42|restarted|ops".
            return $"{NotificationID}|{HandledMessage}|{HandledBy}";
        }
    }
}
