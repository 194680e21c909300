/*
 * Tests the application-facing MonitorClientConnection and the static MonitorClient against the
 * StubTest server with client key abc. Results are checked by reading back through the API
 * repositories or the base class's Store. The connection calls shown here answer false or 0,
 * rather than throwing, when the server refuses them or cannot be reached. MonitorClient keeps
 * Instance and IgnoreMissingConfiguration as shared static state, so the test that clears them
 * puts the flag back in a finally block.
 */
using System.Net;
using System.Net.Sockets;
using Monitor.Client;
using Monitor.Client.Notifications;
using Monitor.Client.SystemStatuses;
using Monitor.Shared.SystemStatuses;

namespace Monitor.Tests;

/// <summary>
/// What an application does through MonitorClient and MonitorClientConnection. MonitorClient is
/// static, so every test that sets it is in this one class, whose tests never run side by side.
/// </summary>
public class MonitorClientTests : StubTest
{
    protected override string[] Settings => ["--ClientKey", "abc"];

    private ClientKeyApiConnection Connection => new(Url, "abc");

    [Fact]
    public async Task Application_reports_its_status_and_notifications()
    {
        // Sets the shared instance that the static calls below go through.
        MonitorClient.Instance = new MonitorClientConnection(Connection, "App", "Sys");

        // Creates the App/Sys status record that the status calls then change.
        Assert.True(await MonitorClient.EnsureSystemExistsAsync());
        Assert.True(await MonitorClient.SetStatusSuccessAsync(CurrentStatus.Running, "importing"));
        SystemStatus? status = await new ApiSystemStatusRepository(Connection).GetAsync("App", "Sys");
        Assert.Equal((CurrentStatus.Running, "importing", false), (status!.CurrentStatus, status.Message, status.Error));

        // The error variant sets Error to true along with the status and message.
        Assert.True(await MonitorClient.SetStatusErrorAsync(CurrentStatus.Disabled, "broken"));
        status = await new ApiSystemStatusRepository(Connection).GetAsync("App", "Sys");
        Assert.Equal((CurrentStatus.Disabled, "broken", true), (status!.CurrentStatus, status.Message, status.Error));

        // The value is appended to the message in quotes, giving Disk low"5". This is the same
        // form NotificationRules.Draft produces.
        Assert.True(await MonitorClient.NotifyAsync("Disk low", value: 5, priority: 1, category: "ops", processName: "import"));
        var notification = Assert.Single(await new ApiNotificationRepository(Connection).GetNotificationsAsync("Sys"));
        Assert.Equal(("App", "import", "Disk low\"5\"", "ops", 1),
            (notification.ApplicationName, notification.ProcessName, notification.NotificationMessage, notification.Category, notification.Priority));
    }

    [Fact]
    public async Task Application_handles_its_notifications()
    {
        MonitorClientConnection client = new(Connection, "App", "Sys");
        await client.NotifyAsync("Disk low", category: "ops");
        await client.NotifyAsync("Queue full", category: "ops");
        // Takes whichever unhandled notification comes first, leaving the other one for the
        // by-system call.
        long id = (await new ApiNotificationRepository(Connection).GetUnhandledNotificationsAsync()).First().NotificationID;

        // A successful handle returns the notification's id.
        Assert.Equal(id, await client.HandleNotificationAsync(id, "fixed", "me"));
        // Handled already, and a notification that is not there: both answer 0.
        Assert.Equal(0, await client.HandleNotificationAsync(id, "fixed again", "me"));
        Assert.Equal(0, await client.HandleNotificationAsync(999, "fixed", "me"));
        // Handles the one remaining ops notification on Sys.
        Assert.Equal(1, await client.HandleNotificationBySystemAsync("fixed", "me", "Sys", "ops"));
        Assert.Empty(await new ApiNotificationRepository(Connection).GetUnhandledNotificationsAsync());
    }

    [Fact]
    public async Task Connection_left_at_its_defaults_handles_its_own_notifications_by_system()
    {
        MonitorClientConnection client = new(Connection, "App", "Sys");

        // No category is given, so the stored notification gets Default.
        Assert.True(await client.NotifyAsync("Disk low"));

        Assert.Equal("Default", Store.Notifications.Single().Category);
        // Here ops is the handler name, not a category. With the category left out, the single
        // Default notification on Sys is handled.
        Assert.Equal(1, await client.HandleNotificationBySystemAsync("fixed", "ops", "Sys"));
    }

    [Fact]
    public async Task Watch_report_is_stored_and_a_refused_one_answers_false()
    {
        Guid watchId = Guid.NewGuid();
        // A fixed UTC time, so it can be compared exactly after the round trip.
        DateTime reportTime = new(2026, 12, 1, 8, 30, 0, DateTimeKind.Utc);

        Assert.True(await new MonitorClientConnection(Connection, "App", "Sys").WatchReport(watchId, reportTime, "ok"));
        // The wrong key is refused. WatchReport answers false and stores nothing, which is why
        // Single finds one report.
        Assert.False(await new MonitorClientConnection(new ClientKeyApiConnection(Url, "wrong"), "App", "Sys").WatchReport(watchId, reportTime, "ok"));

        var report = Assert.Single(Store.WatchReports);
        // ReportTime is converted to UTC so the check holds whatever DateTimeKind the stored value
        // carries.
        Assert.Equal((watchId, reportTime, "ok"), (report.WatchId, report.ReportTime.ToUniversalTime(), report.Result));
    }

    [Fact]
    public async Task Unreachable_server_answers_false_and_zero()
    {
        // Binding to port 0 and then stopping frees a loopback port, so connections to it are
        // refused.
        TcpListener listener = new(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        BasicApiConnection connection = new($"http://127.0.0.1:{port}");
        MonitorClientConnection client = new(connection, "App", "Sys");

        var unreachable = await Assert.ThrowsAsync<MonitorApiException>(() => new ApiNotificationRepository(connection).GetUnhandledNotificationsAsync());
        // No HTTP response exists, so StatusCode is null and only the reason describes the
        // failure.
        Assert.Null(unreachable.StatusCode);
        Assert.Equal("the server could not be reached", unreachable.Reason);

        // The same failure makes the connection's calls answer false or 0 instead of throwing.
        Assert.False(await client.NotifyAsync("Disk low"));
        Assert.False(await client.EnsureSystemExistsAsync());
        Assert.Equal(0, await client.HandleNotificationBySystemAsync("fixed", "me", "Sys"));
    }

    [Fact]
    public async Task Missing_instance_throws_unless_ignored_and_NoMonitor_answers_false()
    {
        // Clears the shared instance. The finally block restores only the flag.
        MonitorClient.Instance = null!;
        try
        {
            MonitorClient.IgnoreMissingConfiguration = false;
            Assert.False(MonitorClient.IsConfigured);
            // With the flag off, a missing instance surfaces as NullReferenceException.
            await Assert.ThrowsAsync<NullReferenceException>(() => MonitorClient.NotifyAsync("Disk low"));

            MonitorClient.IgnoreMissingConfiguration = true;
            // With the flag on, TryInstance is null and the notify and status calls answer false.
            Assert.Null(MonitorClient.TryInstance);
            Assert.False(await MonitorClient.NotifyAsync("Disk low"));
            Assert.False(await MonitorClient.SetStatusSuccessAsync(CurrentStatus.Running));
            // EnsureSystemExistsAsync goes through Instance, which throws whatever the flag says.
            await Assert.ThrowsAsync<NullReferenceException>(() => MonitorClient.EnsureSystemExistsAsync());

            // NoMonitor.Client answers false and 0 without reaching any server.
            MonitorClient.Instance = NoMonitor.Client;
            Assert.False(await MonitorClient.NotifyAsync("Disk low"));
            Assert.False(await MonitorClient.EnsureSystemExistsAsync());
            Assert.Equal(0, await NoMonitor.Client.HandleNotificationAsync(1, "fixed", "me"));
            Assert.Equal(0, await NoMonitor.Client.HandleNotificationBySystemAsync("fixed", "me", "Sys"));
        }
        finally
        {
            // Puts the shared flag back so other tests see it off.
            MonitorClient.IgnoreMissingConfiguration = false;
        }
    }
}
