namespace Monitor.Client.ServerInformation;

using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Monitor.Shared.ServerInformation;

/// <summary>
/// Api-side implementation of the task information repository. Its operations are not supported over the api.
/// </summary>
public class ApiTaskInfoRepository : ITaskInfoRepository
{
    /// <summary>
    /// The HTTP client for the "api/taskInfo" endpoint.
    /// Initialized in the constructor of <see cref="ApiTaskInfoRepository"/> class.
    /// </summary>
    private readonly HttpClient _httpClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiTaskInfoRepository"/> class.
    /// </summary>
    /// <param name="connection">The API connection.</param>
    public ApiTaskInfoRepository(IApiConnection connection)
    {
        // The client is built but no method uses it, because every operation below throws
        // NotSupportedException.
        _httpClient = connection.CreateHttpClient("api/taskInfo");
    }

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task AddAsync(TaskInfo taskInfo) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<List<TaskInfo>> GetForServerAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<TaskInfo> GetLatestAsync(string serverId) => throw new NotSupportedException();

    /// <summary>
    /// Not supported over the api.
    /// </summary>
    public Task<TaskInfo> GetAsync(string id) => throw new NotSupportedException();
}
