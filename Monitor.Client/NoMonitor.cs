/*
 * An IClientConnection that contacts nothing. Every call completes at once with false or zero, the
 * values MonitorClientConnection returns when a call fails, and each name property answers with
 * the same fixed text.
 */
using Monitor.Shared.Client;
using Monitor.Shared.SystemStatuses;
using System;

namespace Monitor.Client;

/// <summary>
/// A connection that reports to nothing, answering every call with a failure.
/// </summary>
public class NoMonitor : IClientConnection
  {
  public string ApplicationName => "No Connection";

  public string SystemName => "No Connection";

  public string DefaultProcessName => "No Connection";

  public string DefaultCategory => "No Connection";

  /// <summary>
  /// One shared instance is enough, since the class holds no state.
  /// </summary>
  public static IClientConnection Client { get; } = new NoMonitor ();

  public Task<bool> NotifyAsync (string notificationMessage, object? value = null, int? priority = null, string? category = null, string? processName = null)
    {
    return Task.FromResult (false);
    }

  public Task<bool> SetStatusAsync (CurrentStatus currentStatus, string? message = null, bool error = false)
    {
    return Task.FromResult (false);
    }

  public Task<bool> EnsureSystemExistsAsync ()
    {
    return Task.FromResult (false);
    }

  public Task<long> HandleNotificationAsync (long notificationID, string handledMessage, string handledBy)
    {
    // Zero, like the notification ID MonitorClientConnection returns on failure.
    return Task.FromResult (0L);
    }

  public Task<int> HandleNotificationBySystemAsync (string handledMessage, string handledBy, string systemName, string? category = null)
  {
    return Task.FromResult (0);
  }

  /// <summary>
  /// False, as ApiWatchReportClient returns when a report is refused.
  /// </summary>
  public Task<bool> WatchReport (Guid watchId, DateTime reportTime, string result)
    {
    return Task.FromResult (false);
    }
  }
