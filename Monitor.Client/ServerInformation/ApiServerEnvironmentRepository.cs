using System.Net.Http.Json;
using Monitor.Shared.ServerInformation;

namespace Monitor.Client.ServerInformation;

/// <summary>
/// Provides methods to read and change <see cref="ServerEnvironment"/> objects over the api.
/// </summary>
public class ApiServerEnvironmentRepository : IServerEnvironmentRepository
{
    private readonly HttpClient httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiServerEnvironmentRepository"/> class.
    /// </summary>
    /// <param name="connection">The api connection.</param>
    public ApiServerEnvironmentRepository(IApiConnection connection)
    {
        httpClient = connection.CreateHttpClient("api/serverEnvironment");
    }

    /// <summary>
    /// Gets all serverEnvironments.
    /// </summary>
    /// <returns>List of serverEnvironments.</returns>
    public Task<List<ServerEnvironment>> GetAsync() => ApiRequest.GetJsonListAsync<ServerEnvironment>(httpClient);

    /// <summary>
    /// Gets a serverEnvironment by id.
    /// </summary>
    /// <param name="environmentId">Wanted id.</param>
    public async Task<ServerEnvironment> GetAsync(string environmentId)
    {
        // The id goes into the route through Segment, which also receives the parameter name for
        // its own checks.
        var path = ApiRequest.Segment(environmentId, nameof(environmentId));

        // A null body becomes a not-found exception carrying the resolved address, so this method
        // never returns null.
        return await ApiRequest.GetJsonAsync<ServerEnvironment>(httpClient, path)
               ?? throw MonitorApiException.NotFound(HttpMethod.Get, ApiRequest.Resolve(httpClient, path),
                   $"there is no environment with id {environmentId}");
    }

    /// <summary>
    /// Adds a serverEnvironment.
    /// </summary>
    /// <param name="environment">The serverEnvironment.</param>
    public async Task AddAsync(ServerEnvironment environment)
    {
        // An empty path posts to the base "api/serverEnvironment" route itself.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Post, "", environment);
    }

    /// <summary>
    /// Updates a serverEnvironment.
    /// </summary>
    /// <param name="environment">The serverEnvironment.</param>
    public async Task UpdateAsync(ServerEnvironment environment)
    {
        // Updates go to the base route as well, so the environment to change is identified only by
        // the body.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Put, "", environment);
    }

    /// <summary>
    /// Deletes a serverEnvironment.
    /// </summary>
    /// <param name="environmentId">The serverEnvironment.</param>
    public async Task DeleteAsync(string environmentId)
    {
        // Conflict is passed as an expected status so that a refused delete can be turned into its
        // own exception below.
        var response = await ApiRequest.CallAsync(httpClient, HttpMethod.Delete,
            ApiRequest.Segment(environmentId, nameof(environmentId)), null, System.Net.HttpStatusCode.Conflict);

        // A 409 means the environment is still referenced, and the server's reason is preferred
        // over the fallback text when it gives one.
        if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
            throw new InvalidOperationException(await ApiRequest.RefusalAsync(response,
                $"{environmentId} is still in use and cannot be deleted"));
    }
}
