namespace Monitor.Client.ServerInformation;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Monitor.Shared.ServerInformation;

/// <summary>
/// Api-side implementation of the current information repository. Its operations are not supported over the api.
/// </summary>
public class ApiCurrentInfoRepository : ICurrentInfoRepository
{
    /// <summary>
    /// The HTTP client for the "api/CurrentInfo" endpoint.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiCurrentInfoRepository"/> class.
    /// </summary>
    /// <param name="connection">The API connection to be used for creating an HTTP client.</param>
    public ApiCurrentInfoRepository(IApiConnection connection)
    {
        // The client is built but no method uses it, because every operation below throws
        // NotSupportedException.
        _httpClient = connection.CreateHttpClient("api/CurrentInfo");
    }

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task AddAsync(CurrentInfo currentInfo) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<List<CurrentInfo>> GetForServerAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<CurrentInfo> GetLatestAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<CurrentInfo> GetAsync(string id) => throw new NotSupportedException();
}
