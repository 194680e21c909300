using Microsoft.Extensions.Http;
using Polly;
using Polly.Extensions.Http;

namespace Monitor.Client;

/// <summary>
/// <see cref="BasicApiConnection"/>, but its HTTP client retries transient failures rather than handing
/// them straight back.
/// </summary>
/// <remarks>
/// Choose this when the caller should not have to write the retrying itself, and
/// <see cref="BasicApiConnection"/> where it already does.
/// </remarks>
public class ResilientApiConnection : BasicApiConnection
  {
  public ResilientApiConnection (string baseUrl) : base (baseUrl)
    {
    }

  public override HttpClient CreateHttpClient (string endpointName)
    {
    // Each created client gets its own handler and connection pool.
    return new HttpClient (ResilientHandler.Create ())
      {
      BaseAddress = new Uri (BaseUrl + endpointName),
      };
    }
  }

/// <summary>
/// <see cref="AuthApiConnection"/>, but with the same retrying handler as
/// <see cref="ResilientApiConnection"/>.
/// </summary>
public class ResilientAuthApiConnection : AuthApiConnection
  {
  public ResilientAuthApiConnection (string baseUrl, string agentKey) : base (baseUrl, agentKey)
    {
    }

  public override HttpClient CreateHttpClient (string endpointName)
    {
    HttpClient client = new (ResilientHandler.Create ())
      {
      BaseAddress = new Uri (BaseUrl + endpointName),
      };

    AddAuth (client);

    return client;
    }
  }

/// <summary>
/// <see cref="ClientKeyApiConnection"/>, but with the same retrying handler as
/// <see cref="ResilientApiConnection"/>.
/// </summary>
public class ResilientClientKeyApiConnection : ClientKeyApiConnection
  {
  public ResilientClientKeyApiConnection (string baseUrl, string clientKey) : base (baseUrl, clientKey)
    {
    }

  public override HttpClient CreateHttpClient (string endpointName)
    {
    HttpClient client = new (ResilientHandler.Create ())
      {
      BaseAddress = new Uri (BaseUrl + endpointName),
      };

    AddClientKey (client);

    return client;
    }
  }

internal static class ResilientHandler
  {
  /// <summary>
  /// Retries a transient failure - a connection that would not open, a 5xx or a 408 - three
  /// times, waiting a little longer each time. Anything else is returned as it was, since retrying it
  /// could not help and would only delay the refusal.
  /// </summary>
  /// <remarks>
  /// A 429 is deliberately not a retryable status here: retrying straight into a rate limit is what
  /// makes one stick, and a client wants the answer.
  ///
  /// Three attempts rather than a time budget, because the calls it wraps are short ones - a status
  /// report, a list - and a fourth attempt would be the caller's own loop written one level lower.
  /// </remarks>
  public static HttpMessageHandler Create ()
    {
    // With attempt numbers 1, 2 and 3, the waits are 2, 4 and 8 seconds, so up to 14 seconds of
    // waiting before the last failure is returned.
    IAsyncPolicy<HttpResponseMessage> retry = HttpPolicyExtensions
        .HandleTransientHttpError ()
        .WaitAndRetryAsync (3, attempt => TimeSpan.FromSeconds (Math.Pow (2, attempt)));

    // The policy handler sits outside the sockets handler, so each retry is a fresh send over the
    // pool.
    return new PolicyHttpMessageHandler (retry)
      {
        // A pooled connection is reused so a long-running process does not keep connecting for
        // every call, and replaced after five minutes so a moved or restarted server is reached again.
        InnerHandler = new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes (5) },
      };
    }
  }
