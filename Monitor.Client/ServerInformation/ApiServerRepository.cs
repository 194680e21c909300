using System.Net;
using System.Net.Http.Json;
using Monitor.Shared.ServerInformation;

namespace Monitor.Client.ServerInformation;

/// <summary>
/// Provides methods to read and change <see cref="Server"/> objects over the api.
/// </summary>
public class ApiServerRepository : IServerRepository
{
    /// <summary>
    /// Every request from this repository resolves relative to the "api/server" base.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiServerRepository"/> class.
    /// </summary>
    /// <param name="connection">The api connection.</param>
    public ApiServerRepository(IApiConnection connection)
    {
        httpClient = connection.CreateHttpClient("api/server");
    }

    /// <summary>
    /// Gets all servers.
    /// </summary>
    /// <returns>List of servers.</returns>
    public Task<List<Server>> GetAsync() => ApiRequest.GetJsonListAsync<Server>(httpClient);

    /// <summary>
    /// Gets a server by id.
    /// </summary>
    /// <param name="serverId">Wanted id.</param>
    public async Task<Server> GetAsync(string serverId)
    {
        // The server id passes through Segment before it is placed in the route.
        var path = ApiRequest.Segment(serverId, nameof(serverId));

        return await ApiRequest.GetJsonAsync<Server>(httpClient, path)
               ?? throw MonitorApiException.NotFound(HttpMethod.Get, ApiRequest.Resolve(httpClient, path),
                   $"there is no server with id {serverId}");
    }

    /// <summary>
    /// Gets a server by name.
    /// </summary>
    /// <param name="machineName">Wanted name.</param>
    public async Task<Server> GetByNameAsync(string machineName)
    {
        // The name becomes a single escaped route segment under "GetByName".
        var path = $"GetByName/{ApiRequest.Segment(machineName, nameof(machineName))}";

        return await ApiRequest.GetJsonAsync<Server>(httpClient, path)
               ?? throw MonitorApiException.NotFound(HttpMethod.Get, ApiRequest.Resolve(httpClient, path),
                   $"there is no server named {machineName}");
    }

    /// <summary>
    /// Adds a server.
    /// </summary>
    /// <param name="server">The server.</param>
    public async Task AddAsync(Server server)
    {
        // BadRequest is passed as expected so that valid can turn a rejected record into an
        // InvalidOperationException.
        await valid(await ApiRequest.CallAsync(httpClient, HttpMethod.Post, "", server,
            HttpStatusCode.BadRequest));
    }

    /// <summary>
    /// Updates a server.
    /// </summary>
    /// <param name="server">The server.</param>
    public async Task UpdateAsync(Server server)
    {
        // An update is validated by the server in the same way as an add.
        await valid(await ApiRequest.CallAsync(httpClient, HttpMethod.Put, "", server,
            HttpStatusCode.BadRequest));
    }

    /// <summary>
    /// Deletes a server.
    /// </summary>
    /// <param name="serverId">The server.</param>
    public async Task DeleteAsync(string serverId)
    {
        // No status is listed as expected here, so unlike environments and groups a refused delete
        // is not mapped to its own exception.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Delete,
            ApiRequest.Segment(serverId, nameof(serverId)));
    }

    /// <summary>
    /// Gets all servers by environment.
    /// </summary>
    /// <param name="environmentId">The environment.</param>
    public Task<List<Server>> GetByEnvironmentAsync(string environmentId)
        => ApiRequest.GetJsonListAsync<Server>(httpClient, grouped("ByEnvironment", environmentId));

    /// <summary>
    /// Gets all servers by server group.
    /// </summary>
    /// <param name="serverGroupId">The server group.</param>
    public Task<List<Server>> GetByServerGroupAsync(string serverGroupId)
        => ApiRequest.GetJsonListAsync<Server>(httpClient, grouped("ByServerGroup", serverGroupId));

    /// <summary>
    /// A blank id calls the bare endpoint; for example ("ByEnvironment", "a b") becomes
    /// "ByEnvironment/a%20b".
    /// </summary>
    private static string grouped(string endpoint, string id)
        => string.IsNullOrWhiteSpace(id) ? endpoint : $"{endpoint}/{Uri.EscapeDataString(id)}";

    /// <summary>
    /// Any status other than 400 returns without doing anything, because other failures are dealt
    /// with inside CallAsync.
    /// </summary>
    private static async Task valid(HttpResponseMessage response)
    {
        if (response.StatusCode != HttpStatusCode.BadRequest)
            return;

        throw new InvalidOperationException(
            await ApiRequest.RefusalAsync(response, "The server record was rejected as invalid"));
    }
}
