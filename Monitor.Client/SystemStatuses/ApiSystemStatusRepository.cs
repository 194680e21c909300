using Monitor.Shared.SystemStatuses;
using System.Net;

namespace Monitor.Client.SystemStatuses;
public class ApiSystemStatusRepository : ISystemStatusRepository
  {
  //Held rather than built per call, since every call of this repository goes to the same endpoint.
  private readonly HttpClient httpClient;

  public ApiSystemStatusRepository (IApiConnection connection)
    {
    // The endpoint becomes the base address, so the paths below are relative to it.
    this.httpClient = connection.CreateHttpClient ("api/systemStatus");
    }

  public Task<List<SystemStatus>> ListAsync ()
  {
    return this.httpClient.GetJsonListAsync<SystemStatus> ();
  }

  public Task<SystemStatus?> GetAsync(string applicationName, string systemName)
    {
    // A 404 gives null rather than an exception, because GetJsonAsync treats it as handled.
    return this.httpClient.GetJsonAsync<SystemStatus> (Pair (applicationName, systemName));
    }

  public Task<bool> ExistsAsync (string applicationName, string systemName)
    {
    // These are not supported over the API, so they always throw, and a caller relying on the
    // interface must not reach them here.
    throw new NotSupportedException ();
    }

  public Task ImportAsync (SystemStatus systemStatus)
    {
    throw new NotSupportedException ();
    }

  public Task EnsureExistsAsync (string applicationName, string systemName)
    {
    throw new NotSupportedException ();
    }


  public Task<SystemStatus?> UpdateAsync (UpdateRequest updateRequest)
    {
    // A 404 means there is no such system and gives null rather than throwing.
    return this.httpClient.CallJsonAsync<SystemStatus> (
      HttpMethod.Put, "", updateRequest, HttpStatusCode.NotFound);
    }

  public Task<SystemStatus?> SetStatusAsync (SetStatusRequest setStatusRequest)
    {
    return this.httpClient.CallJsonAsync<SystemStatus> (
      HttpMethod.Patch, "", setStatusRequest, HttpStatusCode.NotFound);
    }

  public async Task DeleteAsync (DeleteRequest deleteRequest)
    {
    await this.httpClient.CallAsync (HttpMethod.Delete, Pair (deleteRequest.ApplicationName, deleteRequest.SystemName));
    }

  public async Task<SystemStatus?> AddAsync (AddRequest addRequest)
    {
      // A success with no body is treated as a failure so the non-null result the caller expects
      // always holds.
      return await this.httpClient.CallJsonAsync<SystemStatus> (
        HttpMethod.Post, "", addRequest)
             ?? throw MonitorApiException.NotFound (HttpMethod.Post, this.httpClient.Resolve (""),
          $"{addRequest.ApplicationName} - {addRequest.SystemName} was accepted but nothing came back");
    }

  public async Task UpdateSafeAsync (UpdateRequest updateRequest)
    {
    // The Safe routes return no body to read; only their status is checked.
    await this.httpClient.CallAsync (HttpMethod.Put, "Safe", updateRequest);
    }

  public async Task SetStatusSafeAsync (SetStatusRequest setStatusRequest)
    {
    await this.httpClient.CallAsync (HttpMethod.Patch, "Safe", setStatusRequest);
    }

  public async Task DeleteSafeAsync (DeleteRequest deleteRequest)
    {
    // "Safe/" comes before the encoded pair, so the route becomes Safe/application/system.
    await this.httpClient.CallAsync (HttpMethod.Delete, "Safe/" + Pair (deleteRequest.ApplicationName, deleteRequest.SystemName));
    }

  public async Task AddSafeAsync (AddRequest addRequest)
    {
    await this.httpClient.CallAsync (HttpMethod.Post, "Safe", addRequest);
    }

  //Encoded here, once, so each path below reads as what it is rather than which characters it
  //may hold - and so a status held against a name with a slash in it is a status at that name
  //and not one at whatever the slash pointed to.
  private static string Pair (string applicationName, string systemName) =>
    ApiRequest.Segment (applicationName, nameof (applicationName)) + "/" +
    ApiRequest.Segment (systemName, nameof (systemName));
  }
