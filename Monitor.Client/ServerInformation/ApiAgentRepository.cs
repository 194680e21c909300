using System.Net.Http.Json;
using Monitor.Shared.ServerInformation;

namespace Monitor.Client.ServerInformation;

/// <summary>
/// API-based client for the agent endpoint — how an agent registers itself and sends back what it collected.
/// </summary>
public class ApiAgentRepository
{
    /// <summary>
    /// Every request from this repository resolves relative to the "api/agent" base that the
    /// connection gives this client.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// Creates a new instance of the <see cref="ApiAgentRepository"/>.
    /// </summary>
    public ApiAgentRepository(IApiConnection connection)
    {
        httpClient = connection.CreateHttpClient("api/agent");
    }

    /// <summary>
    /// Registers the agent's machine under its secret and returns what the control center decided.
    /// </summary>
    /// <exception cref="AgentNameTakenException">The machine name belongs to another agent's secret.</exception>
    public async Task<AgentRegistrationResponse> RegisterAsync(string machineName, string agentSecret)
    {
        var request = new AgentRegistrationRequest { MachineName = machineName, AgentSecret = agentSecret };

        // Conflict is listed as an expected status so it comes back as a response to inspect here
        // instead of failing inside the shared call.
        var response = await ApiRequest.CallAsync(httpClient,
            HttpMethod.Post, "Register", request, System.Net.HttpStatusCode.Conflict);

        // A 409 means the machine name is held under a different agent secret, so the caller gets
        // a typed exception it can catch apart from other failures.
        if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
            throw new AgentNameTakenException(await ApiRequest.RefusalAsync(response,
                $"The machine name {machineName} is already registered to another agent"));

        // A success with an empty or null body is reported as not found rather than handed back as
        // null.
        return await ApiRequest.ReadJsonAsync<AgentRegistrationResponse>(response)
               ?? throw MonitorApiException.NotFound(HttpMethod.Post, ApiRequest.Resolve(httpClient, "Register"),
                   "the registration response was empty");
    }

    /// <summary>
    /// The server row the control center has for this agent's machine.
    /// </summary>
    public async Task<Server> MeAsync()
        => await ApiRequest.GetJsonAsync<Server>(httpClient, "Me")
           ?? throw MonitorApiException.NotFound(HttpMethod.Get, ApiRequest.Resolve(httpClient, "Me"),
               "there is no server record for this agent");

    /// <summary>
    /// Sends the latest point-in-time readings.
    /// </summary>
    public Task SendAsync(CurrentInfo info) => sendAsync("CurrentInfo", info);

    /// <summary>
    /// Sends a machine snapshot.
    /// </summary>
    public Task SendAsync(MachineInfo info) => sendAsync("MachineInfo", info);

    /// <summary>
    /// Sends the latest resource reading.
    /// </summary>
    public Task SendAsync(ResourceInfo info) => sendAsync("ResourceInfo", info);

    /// <summary>
    /// Sends a batch of environment task runs.
    /// </summary>
    public Task SendAsync(TaskInfo info) => sendAsync("TaskInfo", info);

    /// <summary>
    /// Sends a hardware snapshot.
    /// </summary>
    public Task SendAsync(HardwareInfo info) => sendAsync("HardwareInfo", info);

    /// <summary>
    /// Sends a batch of software inventory.
    /// </summary>
    public Task SendAsync(SoftwareInfo info) => sendAsync("SoftwareInfo", info);

    /// <summary>
    /// Sends a batch of service inventory.
    /// </summary>
    public Task SendAsync(ServiceInventoryInfo info) => sendAsync("ServiceInventoryInfo", info);

    /// <summary>
    /// Sends the latest service states.
    /// </summary>
    public Task SendAsync(ServiceStateInfo info) => sendAsync("ServiceStateInfo", info);

    /// <summary>
    /// Every send is a plain POST to the named endpoint, and nothing from the response body is
    /// read.
    /// </summary>
    private async Task sendAsync<T>(string endpoint, T info)
        => await ApiRequest.CallAsync(httpClient, HttpMethod.Post, endpoint, info);
}
