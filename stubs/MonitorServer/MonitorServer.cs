// Part of the in-memory stand-in for the monitoring server, not the server itself (see Program.cs).
using Monitor.Shared.Notifications;
using Monitor.Shared.SystemStatuses;
using Monitor.Shared.WatchReports;
using NotificationAddRequest = Monitor.Shared.Notifications.AddRequest;
using StatusAddRequest = Monitor.Shared.SystemStatuses.AddRequest;

namespace Monitor.Stub;

/// <summary>
/// The stand-in monitoring server: the routes Monitor.Client calls, over a <see cref="MonitorStore"/>.
/// </summary>
public static partial class MonitorServer
{
    /// <summary>
    /// The header a client key travels in, the one ClientKeyApiConnection sends.
    /// </summary>
    public const string ClientKeyHeader = "x-client-key";

    /// <summary>
    /// Builds the app from the command line, for example "--urls http://127.0.0.1:5080 --ClientKey abc".
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSingleton<MonitorStore>();
        WebApplication app = builder.Build();
        MonitorStore store = app.Services.GetRequiredService<MonitorStore>();
        ILogger logger = app.Logger;

        // One request at a time, so the store needs no locking.
        SemaphoreSlim gate = new(1, 1);
        app.Use(async (context, next) =>
        {
            await gate.WaitAsync();
            try
            {
                await next(context);
            }
            finally
            {
                gate.Release();
            }
        });

        // With a ClientKey set, the routes a reporting application calls need that key.
        string? clientKey = app.Configuration["ClientKey"];
        Func<EndpointFilterInvocationContext, EndpointFilterDelegate, ValueTask<object?>> requireClientKey =
            (context, next) => string.IsNullOrEmpty(clientKey) || context.HttpContext.Request.Headers[ClientKeyHeader] == clientKey
                ? next(context)
                : ValueTask.FromResult<object?>(Results.Unauthorized());

        // A Safe route does the same work, logs what was refused, and answers no content.
        IResult safe(IResult result)
        {
            if (result is IStatusCodeHttpResult { StatusCode: >= 400 } refused)
                logger.LogWarning("A safe request was refused with {StatusCode}", refused.StatusCode);
            return Results.NoContent();
        }

        app.MapGet("api/health/Check", () => new CheckResult { NumberOfNotifications = store.Notifications.Count });

        RouteGroupBuilder notifications = app.MapGroup("api/notification").AddEndpointFilter(requireClientKey);
        notifications.MapGet("Unhandled", () => store.Notifications.Where(n => !n.IsHandled));
        notifications.MapGet("System/{systemName}", (string systemName) => store.Notifications.Where(n => Same(n.SystemName, systemName)));
        notifications.MapGet("{id:long}", (long id) => Found(store.Notifications.Find(n => n.NotificationID == id)));
        notifications.MapPost("", (NotificationAddRequest request) => AddNotification(store, request));
        notifications.MapPatch("Handle", (HandleRequest request) => Handle(store, request));
        notifications.MapPatch("HandleBySystem", (HandleBySystemRequest request) =>
        {
            List<Notification> handled = store.Notifications.FindAll(n => !n.IsHandled && Same(n.SystemName, request.SystemName) && Same(n.Category, request.Category));
            handled.ForEach(n => MarkHandled(n, request.HandledMessage, request.HandledBy));
            return handled.Count;
        });
        notifications.MapPost("Safe", (NotificationAddRequest request) => safe(AddNotification(store, request)));
        notifications.MapPatch("Safe/Handle", (HandleRequest request) => safe(Handle(store, request)));

        RouteGroupBuilder setups = app.MapGroup("api/NotificationSetup");
        setups.MapGet("", () => store.Setups);
        setups.MapGet("{application}/{system}/{process}", (string application, string system, string process) =>
            Found(store.Setups.Find(s => KeyOf(s) == NotificationSetup.KeyFor(Part(application), Part(system), Part(process)))));
        setups.MapGet("Resolve/{application}/{system}/{process}", (string application, string system, string process) =>
            Found(Resolve(store, Part(application), Part(system), Part(process))));
        setups.MapPost("", (NotificationSetup setup) =>
        {
            if (store.Setups.Exists(s => KeyOf(s) == KeyOf(setup)))
                return Results.Problem(detail: $"A notification setup for {setup.Scope()} already exists", statusCode: StatusCodes.Status409Conflict);
            setup.Id = NewId(setup.Id);
            store.Setups.Add(setup);
            return Results.Ok(setup);
        });
        setups.MapPut("", (NotificationSetup setup) => Replace(store.Setups, s => s.Id == setup.Id, setup));
        setups.MapDelete("{application}/{system}/{process}", (string application, string system, string process) =>
        {
            store.Setups.RemoveAll(s => KeyOf(s) == NotificationSetup.KeyFor(Part(application), Part(system), Part(process)));
            return Results.NoContent();
        });

        RouteGroupBuilder statuses = app.MapGroup("api/systemStatus").AddEndpointFilter(requireClientKey);
        statuses.MapGet("", () => store.Statuses);
        statuses.MapGet("{application}/{system}", (string application, string system) => Found(FindStatus(store, application, system)));
        statuses.MapPost("", (StatusAddRequest request) => AddStatus(store, request));
        statuses.MapPut("", (UpdateRequest request) => UpdateStatus(store, request));
        statuses.MapPatch("", (SetStatusRequest request) => SetStatus(store, request));
        statuses.MapDelete("{application}/{system}", (string application, string system) => DeleteStatus(store, application, system));
        statuses.MapPost("Safe", (StatusAddRequest request) => safe(AddStatus(store, request)));
        statuses.MapPut("Safe", (UpdateRequest request) => safe(UpdateStatus(store, request)));
        statuses.MapPatch("Safe", (SetStatusRequest request) => safe(SetStatus(store, request)));
        statuses.MapDelete("Safe/{application}/{system}", (string application, string system) => safe(DeleteStatus(store, application, system)));

        app.MapGroup("api/watchreport").AddEndpointFilter(requireClientKey).MapPost("", (WatchReportRequest request) =>
        {
            store.WatchReports.Add(new WatchReport { WatchId = request.WatchId, ReportTime = request.ReportTime, Result = request.Result });
            return Results.NoContent();
        });

        MapServerInformation(app, store);

        return app;
    }

    /// <summary>
    /// Drafts the report with the defaults of the setup that resolves for it, and counts it again on
    /// an unhandled notification with the same key rather than adding it twice.
    /// </summary>
    private static IResult AddNotification(MonitorStore store, NotificationAddRequest request)
    {
        NotificationDraft? draft = NotificationRules.Draft(request,
            Resolve(store, request.ApplicationName, request.SystemName, request.ProcessName)?.ToDefaults());
        if (draft == null)
            return Results.Problem(detail: "The notification message is blank", statusCode: StatusCodes.Status400BadRequest);

        DateTime now = DateTime.UtcNow;
        Notification? standing = store.Notifications.Find(n => !n.IsHandled && n.DedupKey == draft.DedupKey);
        if (standing != null)
        {
            standing.SeenCount++;
            standing.LastSeen = now;
            standing.Priority = NotificationRules.MergePriority(standing.Priority, draft.Priority);
            return Results.Ok(standing);
        }

        Notification notification = new()
        {
            NotificationID = ++store.LastNotificationId,
            ApplicationName = draft.ApplicationName,
            SystemName = draft.SystemName,
            ProcessName = draft.ProcessName,
            NotificationMessage = draft.NotificationMessage,
            Category = draft.Category,
            Priority = draft.Priority,
            DedupKey = draft.DedupKey,
            ShowMinutesAfterHandled = draft.ShowMinutesAfterHandled,
            FirstSeen = now,
            LastSeen = now,
            SeenCount = 1,
        };
        store.Notifications.Add(notification);
        return Results.Ok(notification);
    }

    private static IResult Handle(MonitorStore store, HandleRequest request)
    {
        Notification? notification = store.Notifications.Find(n => n.NotificationID == request.NotificationID);
        if (notification == null)
            return Results.NotFound();
        if (notification.IsHandled)
            return Results.Problem(detail: $"Notification {request.NotificationID} was already handled by {notification.HandledBy}",
                statusCode: StatusCodes.Status409Conflict);

        MarkHandled(notification, request.HandledMessage, request.HandledBy);
        return Results.Ok(notification);
    }

    private static void MarkHandled(Notification notification, string handledMessage, string handledBy)
    {
        notification.IsHandled = true;
        notification.HandledMessage = handledMessage;
        notification.HandledBy = handledBy;
        notification.HandledDate = DateTime.UtcNow;
    }

    /// <summary>
    /// The first setup in <see cref="NotificationSetup.ResolutionOrder"/>, most specific first.
    /// </summary>
    private static NotificationSetup? Resolve(MonitorStore store, string applicationName, string systemName, string processName)
        => NotificationSetup.ResolutionOrder(applicationName, systemName, processName)
            .Select(key => store.Setups.Find(s => KeyOf(s) == key))
            .FirstOrDefault(s => s != null);

    private static string KeyOf(NotificationSetup setup) => NotificationSetup.KeyFor(setup.ApplicationName, setup.SystemName, setup.ProcessName);

    /// <summary>
    /// A route part of "-" stands for a blank one.
    /// </summary>
    private static string Part(string part) => part == NotificationSetup.PathWildcard ? string.Empty : part;

    private static SystemStatus? FindStatus(MonitorStore store, string applicationName, string systemName)
        => store.Statuses.Find(s => Same(s.ApplicationName, applicationName) && Same(s.SystemName, systemName));

    /// <summary>
    /// A system that is there already is answered as it is.
    /// </summary>
    private static IResult AddStatus(MonitorStore store, StatusAddRequest request)
    {
        SystemStatus? status = FindStatus(store, request.ApplicationName, request.SystemName);
        if (status == null)
        {
            status = new SystemStatus { ApplicationName = request.ApplicationName, SystemName = request.SystemName };
            store.Statuses.Add(status);
        }
        return Results.Ok(status);
    }

    private static IResult UpdateStatus(MonitorStore store, UpdateRequest request)
        => ChangeStatus(store, request.ApplicationName, request.SystemName, status =>
        {
            status.CurrentStatus = request.CurrentStatus;
            status.Message = request.Message;
        });

    private static IResult SetStatus(MonitorStore store, SetStatusRequest request)
        => ChangeStatus(store, request.ApplicationName, request.SystemName, status =>
        {
            status.CurrentStatus = request.CurrentStatus;
            status.Message = request.Message;
            status.Error = request.Error;
        });

    /// <summary>
    /// Changes a system that is there, or answers 404.
    /// </summary>
    private static IResult ChangeStatus(MonitorStore store, string applicationName, string systemName, Action<SystemStatus> change)
    {
        SystemStatus? status = FindStatus(store, applicationName, systemName);
        if (status == null)
            return Results.NotFound();
        change(status);
        return Results.Ok(status);
    }

    private static IResult DeleteStatus(MonitorStore store, string applicationName, string systemName)
    {
        store.Statuses.RemoveAll(s => Same(s.ApplicationName, applicationName) && Same(s.SystemName, systemName));
        return Results.NoContent();
    }

    private static IResult Found(object? value) => value == null ? Results.NotFound() : Results.Ok(value);

    /// <summary>
    /// Puts the item in place of the one it matches, or answers 404 when there is none.
    /// </summary>
    private static IResult Replace<T>(List<T> items, Predicate<T> match, T item)
    {
        int index = items.FindIndex(match);
        if (index < 0)
            return Results.NotFound();
        items[index] = item;
        return Results.Ok(item);
    }

    private static string NewId(string id) => string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString("N") : id;

    private static bool Same(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}
