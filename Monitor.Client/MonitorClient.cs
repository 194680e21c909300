using Monitor.Shared.Client;
using Monitor.Shared.SystemStatuses;
using System;

namespace Monitor.Client;
public static class MonitorClient
  {
  private static IClientConnection? _instance;
  public static IClientConnection Instance
    {
    // Getting this when nothing is set throws even if IgnoreMissingConfiguration is on; only
    // TryInstance honours that flag.
    get => _instance ?? throw new NullReferenceException ("Notifier Client not set up"); set => _instance = value;
    }

  /// <summary>
  /// Whether a connection has been set, without throwing the way <see cref="Instance"/> does.
  /// </summary>
  public static bool IsConfigured => _instance != null;

  /// <summary>
  /// Report to nothing when no connection has been set, rather than throwing.
  /// </summary>
  /// <remarks>
  /// Left off by default, so a host that forgot to set a connection finds out rather than
  /// believing it is being watched.
  /// </remarks>
  public static bool IgnoreMissingConfiguration { get; set; }

  /// <summary>
  /// The connection, or nothing when one has not been set and the host asked for it.
  /// </summary>
  public static IClientConnection? TryInstance
    {
    // When IgnoreMissingConfiguration is off and nothing is set, this throws just as Instance
    // does, so the wrappers below throw rather than return false.
    get => _instance ?? (IgnoreMissingConfiguration ? null : throw new NullReferenceException ("Notifier Client not set up"));
    }

  public static Task<bool> NotifyAsync (string notificationMessage, object? value = null, int? priority = null, string? category = null, string? processName = null)
    {
    // A missing connection that is being ignored yields false, the same answer as a failed report.
    return TryInstance?.NotifyAsync (notificationMessage, value, priority, category, processName) ?? Task.FromResult (false);
    }

  public static Task<bool> SetStatusErrorAsync (CurrentStatus currentStatus, string message) => TryInstance?.SetStatusAsync (currentStatus, message, true) ?? Task.FromResult (false);

  public static Task<bool> SetStatusSuccessAsync (CurrentStatus currentStatus, string? message = null)
    {
    return TryInstance?.SetStatusAsync (currentStatus, message, false) ?? Task.FromResult (false);
    }

  public static Task<bool> SetStatusAsync (CurrentStatus currentStatus, string? message = null, bool error = false)
    {
    return TryInstance?.SetStatusAsync (currentStatus, message, error) ?? Task.FromResult (false);
    }

  public static Task<bool> EnsureSystemExistsAsync ()
    {
    // This goes through Instance, so it throws when unconfigured whatever
    // IgnoreMissingConfiguration says.
    return Instance.EnsureSystemExistsAsync ();
    }
  }
