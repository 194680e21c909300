/*
 * Integration tests that drive the client repositories for system statuses, notifications,
 * notification setups and agents over HTTP, against the server the StubTest base runs at Url with
 * its client key set to abc. Each test builds repositories on an IApiConnection, calls their add,
 * read, update, handle and delete methods, and reads back through the same repositories to see
 * what the server kept. The tests also fix how failures surface. A refused request becomes a
 * MonitorApiException carrying the status, a short reason and the body. A conflict becomes an
 * InvalidOperationException, and a missing record reads as null.
 */
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Monitor.Client;
using Monitor.Client.Notifications;
using Monitor.Client.ServerInformation;
using Monitor.Client.SystemStatuses;
using Monitor.Shared.Notifications;
using Monitor.Shared.SystemStatuses;
using NotificationAddRequest = Monitor.Shared.Notifications.AddRequest;
using StatusAddRequest = Monitor.Shared.SystemStatuses.AddRequest;

namespace Monitor.Tests;

/// <summary>
/// The connections and the repositories a reporting application uses, against the stand-in server
/// with a client key set.
/// </summary>
public class ApiRepositoryTests : StubTest
{
    /// <summary>
    /// Sets the server's client key to abc. The system status list then refuses a connection that
    /// sends no key, as the Unauthorized check below shows.
    /// </summary>
    protected override string[] Settings => ["--ClientKey", "abc"];

    /// <summary>
    /// Each use creates a new connection carrying the key abc.
    /// </summary>
    private ClientKeyApiConnection Connection => new(Url, "abc");

    [Fact]
    public async Task Each_connection_reaches_its_endpoint_with_its_key()
    {
        // Both key-carrying connections, plain and resilient, reach the status list. It is empty
        // because no status has been added yet.
        foreach (IApiConnection connection in new IApiConnection[] { new ClientKeyApiConnection(Url, "abc"), new ResilientClientKeyApiConnection(Url, "abc") })
            Assert.Empty(await new ApiSystemStatusRepository(connection).ListAsync());
        // The notification count is read without a key. The resilient connection still reaches the
        // endpoint when its base address ends with a slash.
        foreach (IApiConnection connection in new IApiConnection[] { new BasicApiConnection(Url), new ResilientApiConnection(Url + "/") })
            Assert.Equal(0, await new ApiNotificationRepository(connection).GetNumberOfNotifications());

        // Registering M1 with the secret secret creates the agent that both auth connections then
        // identify through MeAsync.
        await new ApiAgentRepository(new BasicApiConnection(Url)).RegisterAsync("M1", "secret");
        foreach (IApiConnection connection in new IApiConnection[] { new AuthApiConnection(Url, "secret"), new ResilientAuthApiConnection(Url, "secret") })
            Assert.Equal("M1", (await new ApiAgentRepository(connection).MeAsync()).Name);

        // Without the key the status list answers 401, which the exception reports as an
        // authentication failure.
        var refused = await Assert.ThrowsAsync<MonitorApiException>(() => new ApiSystemStatusRepository(new BasicApiConnection(Url)).ListAsync());
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
        Assert.True(refused.IsAuthenticationFailure);
    }

    [Fact]
    public async Task Resilient_connection_retries_a_transient_failure()
    {
        int calls = 0;
        // A separate listener on a free port (port 0). Its status list answers 503 for the first
        // two calls and succeeds after that, and calls counts every request.
        await using WebApplication listener = WebApplication.Create(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
        listener.MapGet("api/systemStatus", () => ++calls <= 2 ? Results.StatusCode(503) : Results.Ok(new[] { new SystemStatus { SystemName = "Sys" } }));
        await listener.StartAsync();

        // The basic connection does not retry: the first 503 (call 1) becomes an exception with
        // its reason.
        var refused = await Assert.ThrowsAsync<MonitorApiException>(() => new ApiSystemStatusRepository(new BasicApiConnection(listener.Urls.First())).ListAsync());
        Assert.Equal((HttpStatusCode.ServiceUnavailable, "the server is not accepting requests"), (refused.StatusCode, refused.Reason));

        // The resilient connection gets 503 on call 2, retries, and succeeds on call 3, which is
        // why calls ends at 3.
        Assert.Equal("Sys", Assert.Single(await new ApiSystemStatusRepository(new ResilientApiConnection(listener.Urls.First())).ListAsync()).SystemName);
        Assert.Equal(3, calls);
    }

    [Fact]
    public async Task Refusal_carries_status_reason_and_the_server_detail()
    {
        ApiNotificationRepository repository = new(Connection);

        // The blank message passes the client and the server rejects it with 400, so its detail
        // arrives in the exception body.
        var refused = await Assert.ThrowsAsync<MonitorApiException>(() => repository.AddNotificationAsync(new NotificationAddRequest { ApplicationName = "App", SystemName = "Sys", NotificationMessage = " " }));

        Assert.Equal((HttpStatusCode.BadRequest, "the request was refused"), (refused.StatusCode, refused.Reason));
        Assert.Contains("The notification message is blank", refused.Body);
        // The message joins the method, the full URL, the numeric and named status, the reason,
        // and the start of the JSON body. The doubled brace is an escaped literal brace in the
        // interpolated string.
        Assert.StartsWith($"POST {Url}/api/notification failed (400 BadRequest): the request was refused - {{", refused.Message);
        // An HTML page or a long body is left out of the message.
        Assert.Null(MonitorApiException.Snippet("<html><body>Error</body></html>"));
        // A body of 301 characters already counts as too long for the message.
        Assert.Null(MonitorApiException.Snippet(new string('x', 301)));
        // A blank route part is refused before anything is sent.
        Assert.Throws<ArgumentException>(() => ApiRequest.Segment(" ", "systemName"));
        // An empty system name is refused by the repository in the same way.
        await Assert.ThrowsAsync<ArgumentException>(() => repository.GetNotificationsAsync(""));
        await Assert.ThrowsAsync<ArgumentException>(() => repository.HandleNotificationBySystemAsync(new HandleBySystemRequest { HandledMessage = "fixed", HandledBy = "me" }));
    }

    [Fact]
    public async Task Notifications_are_added_read_and_handled()
    {
        ApiNotificationRepository repository = new(Connection);
        // The middle notification goes through the Safe variant, which returns nothing, so its
        // effect shows only in the count of three.
        Notification first = await repository.AddNotificationAsync(new NotificationAddRequest { ApplicationName = "App", SystemName = "Sys", NotificationMessage = "Disk low", Category = "ops" });
        await repository.AddNotificationSafeAsync(new NotificationAddRequest { ApplicationName = "App", SystemName = "Other", NotificationMessage = "Queue full" });
        Notification third = await repository.AddNotificationAsync(new NotificationAddRequest { ApplicationName = "App", SystemName = "Other", NotificationMessage = "Queue empty" });

        Assert.Equal(3, await repository.GetNumberOfNotifications());
        Assert.Equal("Disk low", (await repository.GetNotificationAsync(first.NotificationID)).NotificationMessage);
        // An unknown id reads as null, not as an exception.
        Assert.Null(await repository.GetNotificationAsync(999));
        // GetNotificationsAsync filters by system name, and two notifications were added under
        // Other.
        Assert.Equal(2, (await repository.GetNotificationsAsync("Other")).Count());

        HandleRequest handle = new() { NotificationID = first.NotificationID, HandledMessage = "fixed", HandledBy = "me" };
        Assert.True((await repository.HandleNotificationAsync(handle)).IsHandled);
        // A second handle of the same notification is refused, and the message names who handled
        // it first.
        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => repository.HandleNotificationAsync(handle));
        Assert.Equal($"Notification {first.NotificationID} was already handled by me", refused.Message);
        // Handling an unknown id returns null.
        Assert.Null(await repository.HandleNotificationAsync(new HandleRequest { NotificationID = 999, HandledMessage = "fixed", HandledBy = "me" }));

        // The Safe variant handles the third notification and does not throw when given the
        // already handled first one.
        await repository.HandleNotificationSafeAsync(new HandleRequest { NotificationID = third.NotificationID, HandledMessage = "fixed", HandledBy = "me" });
        await repository.HandleNotificationSafeAsync(handle);
        Assert.True((await repository.GetNotificationAsync(third.NotificationID)).IsHandled);
        // Of the two under Other, only Queue full is still unhandled, so handling by system
        // reports 1.
        Assert.Equal(1, await repository.HandleNotificationBySystemAsync(new HandleBySystemRequest { SystemName = "Other", HandledMessage = "fixed", HandledBy = "me" }));
        Assert.Empty(await repository.GetUnhandledNotificationsAsync());
    }

    [Fact]
    public async Task Notification_setups_are_kept_resolved_and_applied()
    {
        ApiNotificationSetupRepository repository = new(Connection);
        // One setup for application App, and one catch-all with every scope part blank.
        NotificationSetup application = await repository.AddAsync(new NotificationSetup { ApplicationName = "App", DefaultCategory = "ops", DefaultPriority = 2 });
        await repository.AddAsync(new NotificationSetup { DefaultCategory = "all" });

        Assert.Equal(2, (await repository.ListAsync()).Count);
        // Blank parts travel as "-".
        Assert.Equal("ops", (await repository.GetAsync("App", "", null!)).DefaultCategory);
        // Resolve falls back from the exact scope to less specific ones. App finds its
        // application-level setup, while Other finds only the catch-all.
        Assert.Equal("ops", (await repository.ResolveAsync("App", "Sys", "Proc")).DefaultCategory);
        Assert.Equal("all", (await repository.ResolveAsync("Other", "Sys", "Proc")).DefaultCategory);
        // A notification added with no category or priority takes both from the setup resolved for
        // App.
        Notification notification = await new ApiNotificationRepository(Connection).AddNotificationAsync(new NotificationAddRequest { ApplicationName = "App", SystemName = "Sys", NotificationMessage = "Disk low" });
        Assert.Equal(("ops", 2), (notification.Category, notification.Priority));

        // Setup scopes ignore case, so app clashes with the existing App. Blank parts are
        // described as any system and any process.
        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => repository.AddAsync(new NotificationSetup { ApplicationName = "app" }));
        Assert.Equal("A notification setup for app / any system / any process already exists", refused.Message);

        application.DefaultCategory = "operations";
        Assert.Equal("operations", (await repository.UpdateAsync(application)).DefaultCategory);
        // Updating an unknown id returns null.
        Assert.Null(await repository.UpdateAsync(new NotificationSetup { Id = "missing" }));

        // Blank parts still address the App-only setup, so it is deleted and App now resolves to
        // the catch-all.
        await repository.DeleteAsync("App", " ", "");
        Assert.Null(await repository.GetAsync("App", "", ""));
        Assert.Equal("all", (await repository.ResolveAsync("App", "Sys", "Proc")).DefaultCategory);
    }

    [Fact]
    public async Task System_statuses_are_kept_and_changed()
    {
        ApiSystemStatusRepository repository = new(Connection);
        // Two statuses under App, the second added through the Safe variant.
        await repository.AddAsync(new StatusAddRequest { ApplicationName = "App", SystemName = "Sys" });
        await repository.AddSafeAsync(new StatusAddRequest { ApplicationName = "App", SystemName = "Other" });
        Assert.Equal(2, (await repository.ListAsync()).Count);

        // UpdateAsync and SetStatusAsync both return the stored status, and SetStatus also sets
        // the error flag.
        SystemStatus? updated = await repository.UpdateAsync(new UpdateRequest { ApplicationName = "App", SystemName = "Sys", CurrentStatus = CurrentStatus.Batch, Message = "nightly" });
        Assert.Equal((CurrentStatus.Batch, "nightly"), (updated!.CurrentStatus, updated.Message));
        SystemStatus? set = await repository.SetStatusAsync(new SetStatusRequest { ApplicationName = "App", SystemName = "Sys", CurrentStatus = CurrentStatus.Disabled, Error = true });
        Assert.Equal((CurrentStatus.Disabled, true), (set!.CurrentStatus, set.Error));
        // For an unknown system both calls return null.
        Assert.Null(await repository.UpdateAsync(new UpdateRequest { ApplicationName = "App", SystemName = "Missing" }));
        Assert.Null(await repository.SetStatusAsync(new SetStatusRequest { ApplicationName = "App", SystemName = "Missing" }));

        // The Safe calls apply in order, so the last one (Running, up) is what GetAsync reads
        // back. The Safe call for Missing does not throw.
        await repository.UpdateSafeAsync(new UpdateRequest { ApplicationName = "App", SystemName = "Other", CurrentStatus = CurrentStatus.Batch });
        await repository.SetStatusSafeAsync(new SetStatusRequest { ApplicationName = "App", SystemName = "Other", CurrentStatus = CurrentStatus.Running, Message = "up" });
        await repository.SetStatusSafeAsync(new SetStatusRequest { ApplicationName = "App", SystemName = "Missing" });
        SystemStatus? other = await repository.GetAsync("App", "Other");
        Assert.Equal((CurrentStatus.Running, "up"), (other!.CurrentStatus, other.Message));

        // Both delete variants remove their status, leaving the list empty and Sys unreadable.
        await repository.DeleteAsync(new DeleteRequest { ApplicationName = "App", SystemName = "Sys" });
        await repository.DeleteSafeAsync(new DeleteRequest { ApplicationName = "App", SystemName = "Other" });
        Assert.Empty(await repository.ListAsync());
        Assert.Null(await repository.GetAsync("App", "Sys"));
    }
}
