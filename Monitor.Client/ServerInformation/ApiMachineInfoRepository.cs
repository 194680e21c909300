namespace Monitor.Client.ServerInformation;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Monitor.Shared.ServerInformation;

/// <summary>
/// Api-side implementation of the machine information repository. Its operations are not supported over the api.
/// </summary>
public class ApiMachineInfoRepository : IMachineInfoRepository
{
    /// <summary>
    /// The HTTP client for the "api/machineInfo" endpoint.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiMachineInfoRepository"/> class.
    /// </summary>
    /// <param name="connection">The API connection to be used for creating an HTTP client.</param>
    public ApiMachineInfoRepository(IApiConnection connection)
    {
        // The client is built but no method uses it, because every operation below throws
        // NotSupportedException.
        _httpClient = connection.CreateHttpClient("api/machineInfo");
    }

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task AddAsync(MachineInfo machineInfo) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<List<MachineInfo>> GetForServerAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<MachineInfo> GetLatestAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<MachineInfo> GetAsync(string id) => throw new NotSupportedException();
}
