/*
 * Unit tests for the notification rules. They cover request validation, drafting a notification
 * from an AddRequest plus optional defaults, the duplicate key and priority merge, filtering a
 * notification by text, and how a NotificationSetup names its scope and orders the keys it tries
 * when resolving defaults. None of it needs a server.
 */
using Monitor.Shared.Notifications;

namespace Monitor.Tests;

public class NotificationRulesTests
{
    [Fact]
    public void Requests_refuse_a_missing_part()
    {
        new AddRequest { ApplicationName = "App", SystemName = "Sys", NotificationMessage = "Disk low" }.Validate();
        // ParamName on the ArgumentException names the missing field.
        Assert.Equal("SystemName", Assert.Throws<ArgumentException>(() => new AddRequest { ApplicationName = "App", NotificationMessage = "Disk low" }.Validate()).ParamName);
        Assert.Equal("NotificationID", Assert.Throws<ArgumentException>(() => new HandleRequest { HandledMessage = "fixed", HandledBy = "me" }.Validate()).ParamName);
        Assert.Equal("HandledBy", Assert.Throws<ArgumentException>(() => new HandleRequest { NotificationID = 1, HandledMessage = "fixed" }.Validate()).ParamName);
        new HandleBySystemRequest { SystemName = "Sys", HandledMessage = "fixed", HandledBy = "me" }.Validate();
        // Category may be left out, but a blank one is refused.
        Assert.Equal("Category", Assert.Throws<ArgumentException>(() => new HandleBySystemRequest { SystemName = "Sys", Category = " ", HandledMessage = "fixed", HandledBy = "me" }.Validate()).ParamName);
    }

    [Fact]
    public void Draft_cleans_the_report_and_fills_only_its_gaps()
    {
        // Parts are trimmed, the value is appended in quotes, and the defaults fill in the
        // category and minutes. The priority of -2 becomes 1 rather than taking the default of 2.
        NotificationDraft draft = NotificationRules.Draft(
            new AddRequest { ApplicationName = " App ", SystemName = "Sys", NotificationMessage = " Disk low ", Value = " 5 ", Priority = -2 },
            new NotificationDefaults("ops", 2, 30))!;

        Assert.Equal(("App", "Disk low\"5\"", "ops", 1, 30), (draft.ApplicationName, draft.NotificationMessage, draft.Category, draft.Priority, draft.ShowMinutesAfterHandled));
        // The duplicate key lowercases application, system, the empty process, category and
        // message, and joins them with |.
        Assert.Equal("app|sys||ops|disk low\"5\"", draft.DedupKey);

        // A blank system name becomes Blank, and the request's own category and priority win over
        // the defaults.
        NotificationDraft own = NotificationRules.Draft(new AddRequest { SystemName = " ", NotificationMessage = "x", Category = "db", Priority = 4 }, new NotificationDefaults("ops", 2, null))!;
        Assert.Equal(("Blank", "db", 4), (own.SystemName, own.Category, own.Priority));

        // A null system name becomes Unknown. With no defaults passed, the built-in category and
        // priority apply.
        NotificationDraft plain = NotificationRules.Draft(new AddRequest { SystemName = null!, NotificationMessage = "x" })!;
        Assert.Equal(("Unknown", NotificationRules.DefaultCategory, NotificationRules.DefaultPriority), (plain.SystemName, plain.Category, plain.Priority));

        // A blank message gives no draft, even when a value is present.
        Assert.Null(NotificationRules.Draft(new AddRequest { NotificationMessage = "  ", Value = "5" }));
    }

    [Fact]
    public void Dedup_key_escapes_its_separator_and_priority_only_rises()
    {
        // Backslash becomes \\ and | becomes \|, so A\|B turns into a\\\|b. A | inside a part
        // therefore cannot give two different inputs the same key, and null parts become empty.
        Assert.NotEqual(NotificationRules.DedupKeyFor("a|b", "c", "", "", ""), NotificationRules.DedupKeyFor("a", "b|c", "", "", ""));
        Assert.Equal("a\\\\\\|b||||", NotificationRules.DedupKeyFor("A\\|B", null, null, null, null));
        // Merging keeps the higher priority: 3 with 1 stays 3, and 3 with 4 rises to 4.
        Assert.Equal(3, NotificationRules.MergePriority(3, 1));
        Assert.Equal(4, NotificationRules.MergePriority(3, 4));
    }

    [Fact]
    public void Notification_is_handled_by_hand_and_found_by_filter()
    {
        Notification notification = new() { ApplicationName = "Payroll", SystemName = "Import", NotificationMessage = "Rows rejected", Category = "ops" };

        // Manual handling is refused for a system notification and for one that is already
        // handled.
        Assert.True(notification.ManualHandle());
        Assert.False(new Notification { NotificationType = "system" }.ManualHandle());
        Assert.False(new Notification { IsHandled = true }.ManualHandle());

        // An empty filter shows everything, and plain text matches the message without regard to
        // case. A known prefix such as application or cat picks a field and matches part of it. An
        // unknown prefix like foo matches nothing. Text whose colon starts no known prefix is
        // searched as a whole.
        Assert.True(notification.ShowOnFilter(""));
        Assert.True(notification.ShowOnFilter("reject"));
        Assert.True(notification.ShowOnFilter("application: pay"));
        Assert.True(notification.ShowOnFilter("cat:OPS"));
        Assert.False(notification.ShowOnFilter("sys:Pay"));
        Assert.False(notification.ShowOnFilter("foo:Rows"));
        Assert.True(new Notification { NotificationMessage = "[db]: timeout on C" }.ShowOnFilter("[db]: timeout"));
    }

    [Fact]
    public void Setup_names_its_scope_and_resolves_most_specific_first()
    {
        NotificationSetup setup = new() { ApplicationName = "App", ProcessName = "Proc", DefaultCategory = "ops", DefaultPriority = 2, ShowMinutesAfterHandled = 30 };

        // A blank system reads as any system.
        Assert.Equal("App / any system / Proc", setup.Scope());
        Assert.Equal(new NotificationDefaults("ops", 2, 30), setup.ToDefaults());
        Assert.NotEqual(NotificationSetup.KeyFor("a|b", "c", ""), NotificationSetup.KeyFor("a", "b|c", ""));
        // Keys run from the exact scope down to the catch-all: application, system and process;
        // application and system; application alone; system alone; then all blank. Parts are
        // trimmed and lowercased, and a missing system drops the keys that need one.
        Assert.Equal(["app|sys|proc", "app|sys|", "app||", "|sys|", "||"], NotificationSetup.ResolutionOrder(" App ", "Sys", "Proc"));
        Assert.Equal(["app||", "||"], NotificationSetup.ResolutionOrder("App", null!, ""));
    }
}
