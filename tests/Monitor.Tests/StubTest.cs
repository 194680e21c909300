using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Monitor.Stub;

namespace Monitor.Tests;

/// <summary>
/// Starts a fresh stand-in server on a free loopback port for each test, with the settings a test
/// class asks for.
/// </summary>
public abstract class StubTest : IAsyncLifetime
{
    private WebApplication? server;

    protected virtual string[] Settings => [];

    protected string Url { get; private set; } = string.Empty;

    protected MonitorStore Store => server!.Services.GetRequiredService<MonitorStore>();

    public async Task InitializeAsync()
    {
        server = MonitorServer.Build(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning", .. Settings]);
        await server.StartAsync();
        Url = server.Urls.First();
    }

    public async Task DisposeAsync() => await server!.DisposeAsync();
}
