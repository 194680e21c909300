using Monitor.Shared;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace Monitor.Client;

/// <summary>
/// Everything the repositories have in common when they talk to a remote API, so the
/// repositories carry only what is particular to them.
/// </summary>
/// <remarks>
/// Nothing here knows what an authenticated connection is, so it holds no credentials.
/// </remarks>
public static class ApiRequest
  {

  //Tolerant of losing the case of the property names, never of changing their meaning.
  private static readonly JsonSerializerOptions jsonOptions =
    new(JsonSerializerDefaults.Web);

  //Plenty for a ProblemDetails or a short refusal, and bounded so a response with
  //something large behind it cannot be dragged into an exception message or a log.
  private const int MaximumBodyLength = 2000;

  /// <summary>
  /// The one entry for the GET that just returns what came back, which is most of them,
  /// throwing on anything but a success.
  /// </summary>
  public static async Task<T?> GetJsonAsync<T> (this HttpClient client, string path = "")
    {
    // A 404 here is an outcome, not a fault, so a missing record comes back as the default value
    // rather than an exception.
    HttpResponseMessage response = await client.CallAsync (HttpMethod.Get, path, null,
      HttpStatusCode.NotFound);

    // A failed status that was let through, a 204, or an empty body all read as the default value.
    return await response.ReadJsonAsync<T?> ();
    }

  /// <summary>
  /// A collection that did not answer at all comes out as an empty list rather than
  /// needing every caller to say so.
  /// </summary>
  public static async Task<List<T>> GetJsonListAsync<T> (this HttpClient client,
        string path = "")
    {
    // Null covers both a 404 and an empty body, so either becomes an empty list.
    return await client.GetJsonAsync<List<T>> (path) ?? [];
    }

  /// <summary>
  /// The entry for everything else, naming each status that is an outcome rather than a
  /// fault.
  /// </summary>
  public static async Task<T?> CallJsonAsync<T> (this HttpClient client,
        HttpMethod method, string path = "", object? payload = null, params HttpStatusCode[] handled)
    {
    HttpResponseMessage response = await client.CallAsync (
      method, path, payload, handled);

    return await response.ReadJsonAsync<T?> ();
    }

  public static async Task<T?> ReadJsonAsync<T> (this HttpResponseMessage response)
    {
    // Only a status the caller named as handled gets this far without success, and its body is not
    // the T being asked for.
    if (!response.IsSuccessStatusCode)
      {
      return default;
      }

    if (response.StatusCode == HttpStatusCode.NoContent)
      {
      return default;
      }

    // Capture the body once and deserialise it ourselves. ReadFromJsonAsync<T> would
    // go through the same path, but then we could not say which bytes the failure
    // was about.
    string body = await response.Content.ReadAsStringAsync ();

    if (string.IsNullOrWhiteSpace (body))
      {
      return default;
      }

    try
      {
      return JsonSerializer.Deserialize<T> (body, jsonOptions);
      }
    catch (JsonException ex)
      {
      // The snippet drops a body that is HTML or over 300 characters, so the message names the
      // type and status without quoting a whole page.
      throw new MonitorApiException (
        response.RequestMessage?.Method ?? HttpMethod.Get,
        response.RequestMessage?.RequestUri?.ToString () ?? "(unknown url)",
        response.StatusCode,
        MonitorApiException.Snippet (body),
        $"the response was not the {typeof (T).Name} it should be",
        ex);
      }
    }


  /// <summary>
  /// The response as it arrived, for what is done with its header rather than its body.
  /// </summary>
  public static async Task<HttpResponseMessage> CallAsync (this HttpClient client,
        HttpMethod method, string path = "", object? payload = null, params HttpStatusCode[] handled)
    {
    string url = client.Resolve (path);
    // Resolve throws before anything is sent when the client has no base address.
    HttpRequestMessage request = new (method, url);

    if (payload != null)
      {
      // Serialised by the runtime type, so a payload passed as object still sends all of its
      // properties.
      request.Content = JsonContent.Create (payload, payload.GetType (),
        options: jsonOptions);
      }

    HttpResponseMessage response;
    try
      {
      response = await client.SendAsync (request);
      }
    catch (Exception ex)
      {
      // Any failure before a status arrives, including one left after the retrying handler gives
      // up, carries no status code so callers can tell unreachable from refused.
      throw new MonitorApiException (method, url, null, null,
        "the server could not be reached", ex);
      }

    if (response.IsSuccessStatusCode)
      {
      return response;
      }

    // A handled status is returned unread so the caller decides what it means; ReadJsonAsync then
    // turns it into the default value.
    if (Array.IndexOf (handled, response.StatusCode) >= 0)
      {
      return response;
      }

    // The body is read here only to describe the failure, and it is cut to MaximumBodyLength
    // before Snippet sees it.
    throw new MonitorApiException (method, url, response.StatusCode,
      await response.BodyAsync (), reason (response));
    }

  /// <summary>
  /// What the server said was wrong, for the message a caller puts to a person.
  /// </summary>
  /// <remarks>
  /// A business rule answer is a ProblemDetails naming what failed, and that is the text worth
  /// quoting. A bare JSON string is quoted as it is, and anything else comes back as it was said.
  /// </remarks>
  public static async Task<string> RefusalAsync (this HttpResponseMessage response, string fallback)
    {
    // Snippet returns null for HTML or long bodies, so those fall back rather than being shown to
    // a person.
    string? body = MonitorApiException.Snippet (await response.BodyAsync ());
    if (body == null)
      {
      return fallback;
      }

    try
      {
      using JsonDocument document = JsonDocument.Parse (body);

      switch (document.RootElement.ValueKind)
        {
        // An object with neither a string detail nor a string title falls back rather than showing
        // raw JSON.
        case JsonValueKind.Object: return problemText (document.RootElement) ?? fallback;
        case JsonValueKind.String: return document.RootElement.GetString () ?? fallback;
        // A number, array or literal is shown as the text it was.
        default: return body;
        }
      }
    catch (JsonException)
      {
      // Not JSON at all, so the plain text is the refusal as it was said.
      return body;
      }
    }

  /// <summary>
  /// The body, bounded, or nothing when it could not be read.
  /// </summary>
  public static async Task<string?> BodyAsync (this HttpResponseMessage response)
    {
    try
      {
      string body = await response.Content.ReadAsStringAsync ();
      // For example a 5,000-character body becomes its first 2,000 characters followed by "...".
      return body.Length > MaximumBodyLength ? body[..MaximumBodyLength] + "..." : body;
      }
    catch
      {
      // A body that cannot be read must not hide the status that is already being reported.
      return null;
      }
    }

  /// <summary>
  /// The client's base address and a relative path joined into one, which is awkward with
  /// <see cref="HttpClient.GetAsync(string)"/> because a base address ending in a slash
  /// and a relative path not starting in one joins cleanly by luck rather than by rule.
  /// </summary>
  public static string Resolve (this HttpClient client, string path)
    {
    string? baseAddress = client.BaseAddress?.ToString ().TrimEnd ('/');
    if (baseAddress == null)
      {
      throw new InvalidOperationException ("The API client has no base address");
      }

    string relative = path.Trim ().TrimStart ('/');

    // An empty path addresses the base address itself, with no trailing slash added.
    return relative.Length == 0 ? baseAddress : $"{baseAddress}/{relative}";
    }

  /// <summary>
  /// One part of a route, encoded and refused when it has nothing to say.
  /// </summary>
  /// <remarks>
  /// Encoded because a name holding a slash, or a space, would otherwise produce a route to
  /// somewhere else or no route at all. Refused when blank because an empty part does not fail
  /// here - it becomes a missing one the server cannot see, whose reply is a different record or none.
  /// </remarks>
  public static string Segment (string? value, string parameterName)
    {
    if (string.IsNullOrWhiteSpace (value))
      {
      throw new ArgumentException (parameterName + " is required and cannot be blank");
      }

    // For example "a/b c" becomes "a%2Fb%20c", which stays one segment.
    return Uri.EscapeDataString (value);
    }

  /// <summary>
  /// These are the reasons used in the exception message; a 408 and a 504 read alike.
  /// </summary>
  private static string reason (HttpResponseMessage response) => response.StatusCode switch
    {
    HttpStatusCode.Unauthorized => "not signed in, or the session has expired",
    HttpStatusCode.Forbidden => "this account is not allowed to do that",
    HttpStatusCode.NotFound => "there is no such endpoint or record",
    HttpStatusCode.RequestTimeout => "the server took too long to answer",
    HttpStatusCode.GatewayTimeout => "the server took too long to answer",
    HttpStatusCode.ServiceUnavailable => "the server is not accepting requests",
    _ when (int)response.StatusCode >= 500 => "the server failed while handling it",
    _ => "the request was refused",
    };

  /// <summary>
  /// The ProblemDetails fields worth showing, in the order a person would read them.
  /// </summary>
  private static string? problemText (JsonElement problem)
    {
    // Detail comes before title because it names the particular failure, while title names only
    // its kind.
    foreach (string name in new[] { "detail", "title" })
      {
      if (problem.TryGetProperty (name, out JsonElement field) &&
          field.ValueKind == JsonValueKind.String)
        {
        return field.GetString ();
        }
      }

    return null;
    }
  }
