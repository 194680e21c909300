using System.Net;

namespace Monitor.Client;

/// <summary>
/// A failure from calling the Monitor API that says what was being done, where, and what
/// the server answered with.
/// </summary>
/// <remarks>
/// Raised by <see cref="ApiRequest"/>, so every repository reports a refused or rejected
/// request the same way. The point of carrying the status and the body rather than
/// flattening to a message is that the caller may still tell "no such record" from
/// "the API is configured against the wrong place" apart.
/// </remarks>
public class MonitorApiException : Exception
  {
  public MonitorApiException (HttpMethod method, string url, HttpStatusCode? statusCode,
        string? body, string reason, Exception? inner = null)
    : base (describe (method, url, statusCode, reason, body), inner)
    {
    Method = method;
    Url = url;
    StatusCode = statusCode;
    Body = body;
    Reason = reason;
    }

  public HttpMethod Method { get; }

  public string Url { get; }

  /// <summary>
  /// The status the server answered with, or nothing when it could not be contacted at
  /// all.
  /// </summary>
  public HttpStatusCode? StatusCode { get; }

  /// <summary>
  /// The first part of the body, bounded in the caller, since a refusal or an error
  /// page is the part that says what was wrong and need not be the whole of it.
  /// </summary>
  public string? Body { get; }

  public string Reason { get; }

  /// <summary>
  /// Unauthenticated or forbidden.
  /// </summary>
  public bool IsAuthenticationFailure =>
    StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden;

  public static MonitorApiException NotFound (HttpMethod method, string url, string what) =>
    new (method, url, HttpStatusCode.NotFound, null, what);

  private static string describe (HttpMethod method, string url, HttpStatusCode? statusCode,
        string reason, string? body)
    {
    // For example a 404 reads "404 NotFound", and an unreachable server reads "no response".
    string status = statusCode is null ? "no response" : $"{(int)statusCode} {statusCode}";
    string message = $"{method} {url} failed ({status}): {reason}";

    string? detail = Snippet (body);

    // The body is added only when Snippet keeps it, which means short and not HTML.
    return detail == null ? message : $"{message} - {detail}";
    }

  /// <summary>
  /// The body trimmed, and nothing at all when it is an HTML error page or longer than
  /// a short message, which would bury the line that says what was wrong.
  /// </summary>
  public static string? Snippet (string? body)
    {
    if (string.IsNullOrWhiteSpace (body))
      {
      return null;
      }

    string trimmed = body.Trim ();

    // A whole error page reads worse in a log line or a message than no body at all,
    // and the status already says what went wrong.
    if (trimmed.StartsWith ('<') || trimmed.Length > 300)
      {
      return null;
      }

    return trimmed;
    }
  }
