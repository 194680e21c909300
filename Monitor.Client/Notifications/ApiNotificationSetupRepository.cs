namespace Monitor.Client.Notifications;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Monitor.Shared.Notifications;

/// <summary>
/// API implementation of <see cref="INotificationSetupRepository"/>.
/// </summary>
public class ApiNotificationSetupRepository : INotificationSetupRepository
{
    /// <summary>
    /// The HTTP client used to send requests to the API.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiNotificationSetupRepository"/> class.
    /// </summary>
    /// <param name="connection">The api connection.</param>
    public ApiNotificationSetupRepository(IApiConnection connection)
    {
        // Every route below sits under the "api/NotificationSetup" base.
        httpClient = connection.CreateHttpClient("api/NotificationSetup");
    }

    /// <inheritdoc />
    public Task<List<NotificationSetup>> ListAsync() => ApiRequest.GetJsonListAsync<NotificationSetup>(httpClient);

    /// <inheritdoc />
    public Task<NotificationSetup> GetAsync(string applicationName, string systemName, string processName)
        => ApiRequest.GetJsonAsync<NotificationSetup>(httpClient, path(applicationName, systemName, processName));

    /// <inheritdoc />
    public Task<NotificationSetup> ResolveAsync(string applicationName, string systemName, string processName)
        => ApiRequest.GetJsonAsync<NotificationSetup>(httpClient, $"Resolve/{path(applicationName, systemName, processName)}");

    /// <inheritdoc />
    public async Task<NotificationSetup> AddAsync(NotificationSetup setup)
    {
        // Conflict is expected so that a duplicate scope can be reported with its own message.
        var response = await ApiRequest.CallAsync(httpClient, HttpMethod.Post, "", setup, System.Net.HttpStatusCode.Conflict);

        // A 409 means a setup already exists for that application, system and process.
        if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
            throw new InvalidOperationException(await ApiRequest.RefusalAsync(response,
                $"A notification setup for {setup.Scope()} already exists"));

        // A null body after a successful add is reported as not found.
        return await ApiRequest.ReadJsonAsync<NotificationSetup>(response)
               ?? throw MonitorApiException.NotFound(HttpMethod.Post, ApiRequest.Resolve(httpClient, ""),
                   "the setup was accepted but nothing came back");
    }

    /// <inheritdoc />
    public Task<NotificationSetup> UpdateAsync(NotificationSetup setup)
        => ApiRequest.CallJsonAsync<NotificationSetup>(httpClient, HttpMethod.Put, "", setup,
            System.Net.HttpStatusCode.NotFound);

    /// <inheritdoc />
    public async Task DeleteAsync(string applicationName, string systemName, string processName)
    {
        // The setup is identified only by its three route parts, and blank parts are sent as "-".
        await ApiRequest.CallAsync(httpClient, HttpMethod.Delete, path(applicationName, systemName, processName));
    }

    /// <summary>
    /// Joins the three parts into one route. A part without a name is sent as the placeholder "-".
    /// </summary>
    private static string path(string applicationName, string systemName, string processName)
        => string.Join('/', segment(applicationName), segment(systemName), segment(processName));

    /// <summary>
    /// Blank parts become "-" so the route keeps three segments; for example (null, "s", "p")
    /// becomes "-/s/p".
    /// </summary>
    private static string segment(string part) => string.IsNullOrWhiteSpace(part) ? "-" : Uri.EscapeDataString(part);
}
