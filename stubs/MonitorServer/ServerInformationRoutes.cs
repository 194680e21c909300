// Part of the in-memory stand-in for the monitoring server, not the server itself (see Program.cs).
using Monitor.Shared.General;
using Monitor.Shared.ServerInformation;

namespace Monitor.Stub;

public static partial class MonitorServer
{
    /// <summary>
    /// The header an agent's secret travels in, the one AuthApiConnection sends.
    /// </summary>
    public const string AgentKeyHeader = "x-api-key";

    /// <summary>
    /// The servers, their environments and groups, and the agent routes.
    /// </summary>
    private static void MapServerInformation(WebApplication app, MonitorStore store)
    {
        RouteGroupBuilder servers = app.MapGroup("api/server");
        servers.MapGet("", () => store.Servers);
        servers.MapGet("{id}", (string id) => Found(store.Servers.Find(s => s.Id == id)));
        servers.MapGet("GetByName/{name}", (string name) => Found(store.Servers.Find(s => Same(s.Name, name))));
        servers.MapPost("", (Server server) => SaveServer(server, () =>
        {
            server.Id = NewId(server.Id);
            store.Servers.Add(server);
            return Results.Ok(server);
        }));
        servers.MapPut("", (Server server) => SaveServer(server, () => Replace(store.Servers, s => s.Id == server.Id, server)));
        servers.MapDelete("{id}", (string id) =>
        {
            store.Servers.RemoveAll(s => s.Id == id);
            return Results.NoContent();
        });
        // The bare routes, without an id, answer the servers with no environment or no group.
        servers.MapGet("ByEnvironment/{id?}", (string? id) => store.Servers.Where(s => s.ServerEnvironmentId == (id ?? string.Empty)));
        servers.MapGet("ByServerGroup/{id?}", (string? id) => store.Servers.Where(s => s.ServerGroupId == (id ?? string.Empty)));

        MapNamedItems(app.MapGroup("api/serverEnvironment"), store.Environments, id => store.Servers.Exists(s => s.ServerEnvironmentId == id));
        MapNamedItems(app.MapGroup("api/serverGroup"), store.Groups, id => store.Servers.Exists(s => s.ServerGroupId == id));

        RouteGroupBuilder agent = app.MapGroup("api/agent");
        agent.MapPost("Register", (AgentRegistrationRequest request) =>
        {
            if (store.Agents.TryGetValue(request.MachineName, out var registered))
            {
                return registered.Secret == request.AgentSecret
                    ? Results.Ok(new AgentRegistrationResponse { ServerId = registered.ServerId })
                    : Results.Problem(detail: $"The machine name {request.MachineName} is registered to another agent",
                        statusCode: StatusCodes.Status409Conflict);
            }

            // The machine's server row is made the first time, unless one of that name is there already.
            Server? server = store.Servers.Find(s => Same(s.Name, request.MachineName));
            if (server == null)
            {
                server = new Server { Id = NewId(string.Empty), Name = request.MachineName };
                store.Servers.Add(server);
            }
            store.Agents[request.MachineName] = (request.AgentSecret, server.Id);
            return Results.Ok(new AgentRegistrationResponse { ServerId = server.Id });
        });

        // The rest need the key of a registered agent, and act on that agent's server.
        string? serverIdOf(HttpContext context)
        {
            string? key = context.Request.Headers[AgentKeyHeader];
            return string.IsNullOrEmpty(key) ? null : store.Agents.Values.FirstOrDefault(a => a.Secret == key).ServerId;
        }
        RouteGroupBuilder known = agent.MapGroup("").AddEndpointFilter((context, next) => serverIdOf(context.HttpContext) == null
            ? ValueTask.FromResult<object?>(Results.Unauthorized())
            : next(context));
        known.MapGet("Me", (HttpContext context) => Found(store.Servers.Find(s => s.Id == serverIdOf(context))));

        void reading<T>(string endpoint) where T : IServerInfo
            => known.MapPost(endpoint, (T info, HttpContext context) =>
            {
                info.Id = NewId(info.Id);
                info.ServerId = serverIdOf(context)!;
                store.Readings.Add(info);
                return Results.NoContent();
            });
        reading<CurrentInfo>("CurrentInfo");
        reading<MachineInfo>("MachineInfo");
        reading<ResourceInfo>("ResourceInfo");
        reading<TaskInfo>("TaskInfo");
        reading<HardwareInfo>("HardwareInfo");
        reading<SoftwareInfo>("SoftwareInfo");
        reading<ServiceInventoryInfo>("ServiceInventoryInfo");
        reading<ServiceStateInfo>("ServiceStateInfo");
    }

    /// <summary>
    /// A server without a name is refused, as the client expects of an add or an update.
    /// </summary>
    private static IResult SaveServer(Server server, Func<IResult> save)
        => string.IsNullOrWhiteSpace(server.Name)
            ? Results.Problem(detail: "A server must have a name", statusCode: StatusCodes.Status400BadRequest)
            : save();

    /// <summary>
    /// The routes of the environments and of the groups, which differ only in what names them.
    /// </summary>
    private static void MapNamedItems<T>(RouteGroupBuilder group, List<T> items, Func<string, bool> inUse) where T : ISelectItem
    {
        group.MapGet("", () => items);
        group.MapGet("{id}", (string id) => Found(items.Find(i => i.Id == id)));
        group.MapPost("", (T item) =>
        {
            item.Id = NewId(item.Id);
            items.Add(item);
            return Results.Ok(item);
        });
        group.MapPut("", (T item) => Replace(items, i => i.Id == item.Id, item));
        group.MapDelete("{id}", (string id) =>
        {
            if (inUse(id))
                return Results.Problem(detail: $"{id} is still named by a server and cannot be deleted", statusCode: StatusCodes.Status409Conflict);
            items.RemoveAll(i => i.Id == id);
            return Results.NoContent();
        });
    }
}
