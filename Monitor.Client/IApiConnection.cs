using System.Net.Http;

namespace Monitor.Client;

/// <summary>
/// Interface for creating a HttpClient that can be used to call the API.
/// </summary>
public interface IApiConnection
{
    /// <summary>
    /// Creates a HttpClient that can reach the API, however it is hosted.
    /// </summary>
    /// <param name="endpointName">The endpoint name, for example "api/Customer".</param>
    HttpClient CreateHttpClient(string endpointName);
}
