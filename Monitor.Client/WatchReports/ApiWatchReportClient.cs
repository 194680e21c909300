using Monitor.Shared.WatchReports;
using Serilog;

namespace Monitor.Client.WatchReports;
public class ApiWatchReportClient
  {
  private readonly HttpClient httpClient;

  public ApiWatchReportClient (IApiConnection connection)
    {
    this.httpClient = connection.CreateHttpClient ("api/watchreport");
    }

  public async Task<bool> ReportAsync (WatchReportRequest watchReportRequest)
    {
    try
      {
      //There is no answer body to read here - the caller carries on either way - but the
      //status still has to be checked, or a 403 from a key without the report role reads
      //in the log as though the report had been delivered.
      await this.httpClient.CallAsync (HttpMethod.Post, "", watchReportRequest);

      return true;
      }
    catch (MonitorApiException ex)
      {
      // Only API failures are caught here; anything else propagates to MonitorClientConnection,
      // which logs it and returns false.
      Log.Warning ("Could not report a watch result: {Reason}", ex.Message);

      return false;
      }
    }
  }
