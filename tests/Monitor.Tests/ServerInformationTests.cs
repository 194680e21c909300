/*
 * Integration tests for the server, environment, group and agent repositories over HTTP, using a
 * keyless BasicApiConnection against the StubTest server at Url. Tests add records, read them back
 * through the same endpoints, and check refusals. A broken rule arrives as
 * InvalidOperationException with the server's message, and a missing record as MonitorApiException
 * with 404. The agent test registers a machine, then sends readings through an AuthApiConnection
 * carrying its secret and counts them in the base class's Store. The last test resolves the same
 * repositories through dependency injection.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Monitor.Client;
using Monitor.Client.ServerInformation;
using Monitor.Shared.ServerInformation;

namespace Monitor.Tests;

/// <summary>
/// Servers, their environments and groups, and the agent, against the stand-in server.
/// </summary>
public class ServerInformationTests : StubTest
{
    /// <summary>
    /// No client key is configured here, so a plain connection reaches these endpoints.
    /// </summary>
    private BasicApiConnection Connection => new(Url);

    [Fact]
    public async Task Servers_are_kept_and_found_by_name_environment_and_group()
    {
        ApiServerRepository repository = new(Connection);
        await repository.AddAsync(new Server { Id = "s1", Name = "web01", ServerEnvironmentId = "prod", ServerGroupId = "web" });
        await repository.AddAsync(new Server { Id = "s2", Name = "db01" });

        Assert.Equal(2, (await repository.GetAsync()).Count);
        Assert.Equal("web01", (await repository.GetAsync("s1")).Name);
        Assert.Equal("s2", (await repository.GetByNameAsync("db01")).Id);
        Assert.Equal("s1", Assert.Single(await repository.GetByEnvironmentAsync("prod")).Id);
        // A blank environment or group finds the servers that have none, which is why s2 comes
        // back.
        Assert.Equal("s2", Assert.Single(await repository.GetByEnvironmentAsync(" ")).Id);
        Assert.Equal("s1", Assert.Single(await repository.GetByServerGroupAsync("web")).Id);
        Assert.Equal("s2", Assert.Single(await repository.GetByServerGroupAsync("")).Id);

        // After the update s2 is also in web, so the group holds two servers.
        await repository.UpdateAsync(new Server { Id = "s2", Name = "db02", ServerGroupId = "web" });
        Assert.Equal(2, (await repository.GetByServerGroupAsync("web")).Count);
        await repository.DeleteAsync("s1");
        Assert.Equal("db02", Assert.Single(await repository.GetAsync()).Name);

        // A server with no name, or a blank name on update, is refused with the server's message.
        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => repository.AddAsync(new Server { Id = "s3" }));
        Assert.Equal("A server must have a name", refused.Message);
        await Assert.ThrowsAsync<InvalidOperationException>(() => repository.UpdateAsync(new Server { Id = "s2", Name = " " }));
        // Unlike notification lookups, a missing server id or name is an error here, with status
        // 404.
        var missing = await Assert.ThrowsAsync<MonitorApiException>(() => repository.GetAsync("s1"));
        Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        await Assert.ThrowsAsync<MonitorApiException>(() => repository.GetByNameAsync("web01"));
    }

    [Fact]
    public async Task Environments_and_groups_are_kept_and_not_deleted_while_in_use()
    {
        ApiServerEnvironmentRepository environments = new(Connection);
        ApiServerGroupRepository groups = new(Connection);
        await environments.AddAsync(new ServerEnvironment { Id = "prod", Name = "Production" });
        await environments.UpdateAsync(new ServerEnvironment { Id = "prod", Name = "Live" });
        await groups.AddAsync(new ServerGroup { Id = "web", Name = "Web" });
        await groups.UpdateAsync(new ServerGroup { Id = "web", Name = "Web servers" });
        await new ApiServerRepository(Connection).AddAsync(new Server { Id = "s1", Name = "web01", ServerEnvironmentId = "prod", ServerGroupId = "web" });

        Assert.Equal("Live", Assert.Single(await environments.GetAsync()).Name);
        Assert.Equal("Web servers", (await groups.GetAsync("web")).Name);

        // An environment or group still named by a server cannot be deleted.
        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => environments.DeleteAsync("prod"));
        Assert.Equal("prod is still named by a server and cannot be deleted", refused.Message);
        await Assert.ThrowsAsync<InvalidOperationException>(() => groups.DeleteAsync("web"));

        // Deleting the server first frees both the environment and the group.
        await new ApiServerRepository(Connection).DeleteAsync("s1");
        await environments.DeleteAsync("prod");
        await groups.DeleteAsync("web");
        Assert.Empty(await environments.GetAsync());
        Assert.Equal(HttpStatusCode.NotFound, (await Assert.ThrowsAsync<MonitorApiException>(() => groups.GetAsync("web"))).StatusCode);
    }

    [Fact]
    public async Task Agent_registers_and_sends_its_readings()
    {
        AgentRegistrationResponse registered = await new ApiAgentRepository(Connection).RegisterAsync("web01", "secret");
        // Registering again with the same name and secret returns the same server id.
        Assert.Equal(registered.ServerId, (await new ApiAgentRepository(Connection).RegisterAsync("web01", "secret")).ServerId);
        // The same name with a different secret is refused with AgentNameTakenException.
        var taken = await Assert.ThrowsAsync<AgentNameTakenException>(() => new ApiAgentRepository(Connection).RegisterAsync("web01", "other"));
        Assert.Equal("The machine name web01 is registered to another agent", taken.Message);

        ApiAgentRepository agent = new(new AuthApiConnection(Url, "secret"));
        // The auth connection identifies the agent by its secret, and MeAsync returns the server
        // registered for it.
        Server me = await agent.MeAsync();
        Assert.Equal((registered.ServerId, "web01"), (me.Id, me.Name));

        await agent.SendAsync(new CurrentInfo());
        await agent.SendAsync(new MachineInfo());
        await agent.SendAsync(new ResourceInfo { Disks = [new DiskInfo { DiskName = "C:", DiskSize = 100, DiskFreeSpace = 5 }] });
        await agent.SendAsync(new TaskInfo());
        await agent.SendAsync(new HardwareInfo());
        await agent.SendAsync(new SoftwareInfo());
        await agent.SendAsync(new ServiceInventoryInfo());
        await agent.SendAsync(new ServiceStateInfo { States = [new ServiceState { Name = "W3SVC", IsRunning = true }] });

        // Each of the eight reading kinds sent above is stored against the agent's server id.
        Assert.Equal(8, Store.Readings.Count(reading => reading.ServerId == registered.ServerId));
        Assert.Equal("C:", Store.Readings.OfType<ResourceInfo>().Single().Disks.Single().DiskName);
        Assert.Equal("W3SVC", Store.Readings.OfType<ServiceStateInfo>().Single().States.Single().Name);

        // An unregistered secret is reported as an authentication failure.
        var unknown = await Assert.ThrowsAsync<MonitorApiException>(() => new ApiAgentRepository(new AuthApiConnection(Url, "other")).SendAsync(new CurrentInfo()));
        Assert.True(unknown.IsAuthenticationFailure);
    }

    [Fact]
    public async Task Registered_repositories_read_from_the_connection_in_the_provider()
    {
        await new ApiServerRepository(Connection).AddAsync(new Server { Id = "s1", Name = "web01" });
        ServiceCollection services = new();
        // The connection is registered as a singleton, because the repositories that
        // AddApiServerInformation adds take it from the provider.
        services.AddSingleton<IApiConnection>(Connection);

        using ServiceProvider provider = services.AddApiServerInformation().BuildServiceProvider();
        using IServiceScope scope = provider.CreateScope();

        // Resolved in a scope, the repository reads the server added above through that
        // connection.
        Assert.Equal("web01", Assert.Single(await scope.ServiceProvider.GetRequiredService<IServerRepository>().GetAsync()).Name);
        Assert.IsType<ApiServerGroupRepository>(scope.ServiceProvider.GetRequiredService<IServerGroupRepository>());
    }
}
