/*
 * Fallback category, priority and post-handling display minutes that NotificationRules.Draft
 * applies.
 */
namespace Monitor.Shared.Notifications
{
    public record NotificationDefaults(string Category, int? Priority, int? ShowMinutesAfterHandled);
}
