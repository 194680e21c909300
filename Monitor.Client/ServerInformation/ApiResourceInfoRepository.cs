namespace Monitor.Client.ServerInformation;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Monitor.Shared.ServerInformation;

/// <summary>
/// Api-side implementation of the resource information repository. Its operations are not supported over the api.
/// </summary>
public class ApiResourceInfoRepository : IResourceInfoRepository
{
    /// <summary>
    /// The HTTP client for the "api/resourceInfo" endpoint.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiResourceInfoRepository"/> class.
    /// </summary>
    /// <param name="connection">The API connection used to create an HTTP client.</param>
    public ApiResourceInfoRepository(IApiConnection connection)
    {
        // The client is built but no method uses it, because every operation below throws
        // NotSupportedException.
        _httpClient = connection.CreateHttpClient("api/resourceInfo");
    }

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task AddAsync(ResourceInfo resourceInfo) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<List<ResourceInfo>> GetForServerAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<ResourceInfo> GetLatestAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<ResourceInfo> GetAsync(string id) => throw new NotSupportedException();
}
