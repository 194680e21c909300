using System.Net.Http.Json;
using Monitor.Shared.ServerInformation;

namespace Monitor.Client.ServerInformation;

/// <summary>
/// Provides methods to read and change <see cref="ServerGroup"/> objects over the api.
/// </summary>
public class ApiServerGroupRepository : IServerGroupRepository
{
    /// <summary>
    /// Every request from this repository resolves relative to the "api/serverGroup" base.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiServerGroupRepository"/> class.
    /// </summary>
    /// <param name="connection">The api connection.</param>
    public ApiServerGroupRepository(IApiConnection connection)
    {
        httpClient = connection.CreateHttpClient("api/serverGroup");
    }

    /// <summary>
    /// Gets all serverGroups.
    /// </summary>
    /// <returns>List of serverGroups.</returns>
    public Task<List<ServerGroup>> GetAsync() => ApiRequest.GetJsonListAsync<ServerGroup>(httpClient);

    /// <summary>
    /// Gets a serverGroup by id.
    /// </summary>
    /// <param name="serverGroupId">Wanted id.</param>
    public async Task<ServerGroup> GetAsync(string serverGroupId)
    {
        // The group id passes through Segment before it is placed in the route.
        var path = ApiRequest.Segment(serverGroupId, nameof(serverGroupId));

        // A null body becomes a not-found exception, so callers never receive null from this
        // method.
        return await ApiRequest.GetJsonAsync<ServerGroup>(httpClient, path)
               ?? throw MonitorApiException.NotFound(HttpMethod.Get, ApiRequest.Resolve(httpClient, path),
                   $"there is no server group with id {serverGroupId}");
    }

    /// <summary>
    /// Adds a serverGroup.
    /// </summary>
    /// <param name="serverGroup">The serverGroup.</param>
    public async Task AddAsync(ServerGroup serverGroup)
    {
        // An empty path posts to the base route, so the group travels only in the body.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Post, "", serverGroup);
    }

    /// <summary>
    /// Updates a serverGroup.
    /// </summary>
    /// <param name="serverGroup">The serverGroup.</param>
    public async Task UpdateAsync(ServerGroup serverGroup)
    {
        await ApiRequest.CallAsync(httpClient, HttpMethod.Put, "", serverGroup);
    }

    /// <summary>
    /// Deletes a serverGroup.
    /// </summary>
    /// <param name="serverGroupId">The serverGroup.</param>
    public async Task DeleteAsync(string serverGroupId)
    {
        // Conflict is expected here so that a group that is still in use can be reported as an
        // InvalidOperationException.
        var response = await ApiRequest.CallAsync(httpClient, HttpMethod.Delete,
            ApiRequest.Segment(serverGroupId, nameof(serverGroupId)), null, System.Net.HttpStatusCode.Conflict);

        // The server's refusal text is used when it gives one, otherwise the fallback message
        // naming the id.
        if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
            throw new InvalidOperationException(await ApiRequest.RefusalAsync(response,
                $"{serverGroupId} is still in use and cannot be deleted"));
    }
}
