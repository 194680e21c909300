/*
 * The immutable result of NotificationRules.Draft: trimmed names, the message with any value
 * appended, the resolved category and priority, and the dedup key. Every member is required except
 * ShowMinutesAfterHandled.
 */
namespace Monitor.Shared.Notifications
{
    public record NotificationDraft
    {
        public required string ApplicationName { get; init; }
        public required string SystemName { get; init; }
        public required string ProcessName { get; init; }
        public required string NotificationMessage { get; init; }
        public required string Category { get; init; }
        public required int Priority { get; init; }
        public required string DedupKey { get; init; }
        public int? ShowMinutesAfterHandled { get; init; }
    }
}
