/*
 * Sends notifications, status changes and watch reports to the Monitor API through three clients
 * built from one connection. Each request is stamped with the application and system names fixed
 * at construction. Every public method builds its request inside a try block and turns any
 * exception into a Serilog error plus false or 0. A monitoring failure therefore reaches the
 * caller only as that return value.
 */
using Microsoft.Extensions.DependencyInjection;
using Monitor.Shared;
using Monitor.Shared.Notifications;
using Monitor.Shared.SystemStatuses;
using Serilog;
using System;

namespace Monitor.Client;

public class MonitorClientConnection : Monitor.Shared.Client.IClientConnection
  {
  /// <summary>
  /// Built once in the constructor. The status and watch report clients each ask the connection for
  /// their own HttpClient, which they keep for every later call.
  /// </summary>
  internal readonly INotificationRepository _notificationApi;
  internal readonly ISystemStatusRepository _statusApi;
  internal readonly Monitor.Client.WatchReports.ApiWatchReportClient _watchReportApi;

  public MonitorClientConnection (IApiConnection connection, string applicationName, string systemName)
    {
    _notificationApi = new Notifications.ApiNotificationRepository (connection);
    _statusApi = new SystemStatuses.ApiSystemStatusRepository (connection);
    _watchReportApi = new WatchReports.ApiWatchReportClient (connection);
    ApplicationName = applicationName;
    SystemName = systemName;
    // The process name starts empty, so a notification without one sends an empty string. The
    // category starts null, so the server's setup or "Default" category applies.
    this.DefaultProcessName = String.Empty;
    this.DefaultCategory = null;
    }

  public string ApplicationName { get; }
  public string SystemName { get; }
  /// <summary>
  /// Because these are init-only, they can be overridden in an object initializer, which runs after
  /// the constructor's empty and null defaults.
  /// </summary>
  public string? DefaultProcessName { get; init; }
  public string? DefaultCategory { get; init; }

  public async Task<bool> NotifyAsync (string notificationMessage, object? value = null, int? priority = null, string? category = null, string? processName = null)
    {
    try
      {
      // Explicit arguments win over the defaults. A value goes as its ToString text, so 42 is sent
      // as "42".
      Monitor.Shared.Notifications.AddRequest request = new ()
        {
        ApplicationName = ApplicationName,
        SystemName = SystemName,
        ProcessName = processName ?? DefaultProcessName,
        NotificationMessage = notificationMessage,
        Value = value?.ToString (),
        Category = category ?? DefaultCategory,
        Priority = priority,
        };
      // Any exception Validate throws lands in the catch below, so the request is never sent and
      // the caller sees false.
      request.Validate ();
      await _notificationApi.AddNotificationSafeAsync (request);
      return true;
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to add notification {notificationMessage}", notificationMessage);
      return false;
      }
    }

  public async Task<long> HandleNotificationAsync (long notificationID, string handledMessage, string handledBy)
    {
    try
      {
      HandleRequest request = new ()
        {
        NotificationID = notificationID,
        HandledMessage = handledMessage,
        HandledBy = handledBy,
        };

      // A null response and a failure both come back as 0, so a result of 0 cannot tell the two
      // apart.
      return (await _notificationApi.HandleNotificationAsync (request))?.NotificationID ?? 0;
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to handle notification {notificationID}", notificationID);
      return 0;
      }
    }

  public async Task<int> HandleNotificationBySystemAsync (string handledMessage, string handledBy, string systemName, string? category = null)
    {
    try
      {
      HandleBySystemRequest request = new ()
        {
        SystemName = systemName,
        HandledMessage = handledMessage,
        HandledBy = handledBy,
        };

      // The argument is used first, then DefaultCategory. When both are null, the category
      // HandleBySystemRequest was created with stays.
      request.Category = category ?? DefaultCategory ?? request.Category;

      return await _notificationApi.HandleNotificationBySystemAsync (request);
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to handle notification by system {systemName}", systemName);
      return 0;
      }
    }

  public async Task<bool> WatchReport (Guid watchId, DateTime reportTime, string result)
    {
    try
      {
      Monitor.Shared.WatchReports.WatchReportRequest request = new ()
        {
        WatchId = watchId,
        ReportTime = reportTime,
        Result = result,
        };
      // ReportAsync already catches MonitorApiException and returns false itself, so this catch
      // handles every other exception.
      return await _watchReportApi.ReportAsync (request);
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to report watch result for {watchId}", watchId);
      return false;
      }
    }

  public async Task<bool> SetStatusAsync (CurrentStatus currentStatus, string? message = null, bool error = false)
    {
    try
      {
      // A null message is sent as an empty string.
      SetStatusRequest request = new ()
        {
        ApplicationName = ApplicationName,
        SystemName = SystemName,
        CurrentStatus = currentStatus,
        Message = message ?? String.Empty,
        Error = error,
        };
      await _statusApi.SetStatusSafeAsync (request);
      return true;
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to update system status {currentStatus}", currentStatus);
      return false;
      }
    }

  public async Task<bool> EnsureSystemExistsAsync ()
    {
    try
      {
      Monitor.Shared.SystemStatuses.AddRequest request = new ()
        {
        ApplicationName = ApplicationName,
        SystemName = SystemName,
        };
      // CallAsync throws on any status outside the success range, so a refused add ends in the
      // catch and returns false.
      await _statusApi.AddSafeAsync (request);
      return true;
      }
    catch (Exception ex)
      {
      Log.Error (ex, "Failed to ensure system status");
      return false;
      }
    }
  }
