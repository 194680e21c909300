/*
 * Builds HttpClient instances that point at one endpoint under a base URL. The base class
 * normalises the URL once in its constructor and appends the endpoint name for each new client.
 * The two subclasses do the same, then add a key header under their own header name, but only when
 * their key is non-empty.
 */
namespace Monitor.Client;

public class AuthApiConnection : BasicApiConnection
  {
  public AuthApiConnection (string baseUrl, string agentKey) : base (baseUrl)
    {
    this.AgentKey = agentKey;
    }

  public string? AgentKey { get; }

  public override HttpClient CreateHttpClient (string endpointName)
    {
    HttpClient httpClient = new ()
      {
      BaseAddress = new Uri (this.BaseUrl + endpointName),
      };

    this.AddAuth (httpClient);

    return httpClient;
    }

  protected void AddAuth (HttpClient client)
    {
    // A null or empty key adds no header at all, rather than an empty one.
    if (!string.IsNullOrEmpty (this.AgentKey))
      {
      client.DefaultRequestHeaders.Add ("x-api-key", this.AgentKey);
      }
    }
  }

public class BasicApiConnection : IApiConnection
  {
  public string BaseUrl { get; }

  public BasicApiConnection (string baseUrl)
    {
    if (baseUrl.EndsWith ('/'))
      {
      BaseUrl = baseUrl;
      }
    else
      {
      BaseUrl = baseUrl + '/';
      }
    if (!BaseUrl.StartsWith ("http"))
      {
      BaseUrl = "https://" + BaseUrl;
      }
    }

  public virtual HttpClient CreateHttpClient (string endpointName)
    {
    return new HttpClient ()
      {
      BaseAddress = new Uri (BaseUrl + endpointName)
      };
    }
  }

public class ClientKeyApiConnection : BasicApiConnection
  {
  /// <summary>
  /// The header carrying a client key, the same one the server reads it from.
  /// </summary>
  public const string HeaderName = "x-client-key";

  public ClientKeyApiConnection (string baseUrl, string clientKey) : base (baseUrl)
    {
    this.ClientKey = clientKey;
    }

  public string? ClientKey { get; }

  public override HttpClient CreateHttpClient (string endpointName)
    {
    HttpClient httpClient = new ()
      {
      BaseAddress = new Uri (this.BaseUrl + endpointName),
      };

    this.AddClientKey (httpClient);

    return httpClient;
    }

  protected void AddClientKey (HttpClient client)
    {
    // The same rule applies here: a null or empty client key sends no header.
    if (!string.IsNullOrEmpty (this.ClientKey))
      {
      client.DefaultRequestHeaders.Add (HeaderName, this.ClientKey);
      }
    }
  }
