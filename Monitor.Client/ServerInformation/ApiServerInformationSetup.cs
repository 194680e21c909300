/*
 * Maps seven server information repository interfaces to their api-backed classes; each class's
 * constructor takes an IApiConnection, so one must also be registered for resolution to succeed.
 */
using Microsoft.Extensions.DependencyInjection;
using Monitor.Shared.ServerInformation;

namespace Monitor.Client.ServerInformation;

/// <summary>
/// Registers the api-backed server information repositories.
/// </summary>
public static class ApiServerInformationSetup
{
    /// <summary>
    /// Registers the api repositories as scoped services.
    /// </summary>
    public static IServiceCollection AddApiServerInformation(this IServiceCollection services)
    {
        // Scoped lifetime gives each scope its own instance, each holding its own HttpClient.
        services.AddScoped<IServerRepository, ApiServerRepository>();
        services.AddScoped<IServerEnvironmentRepository, ApiServerEnvironmentRepository>();
        services.AddScoped<IServerGroupRepository, ApiServerGroupRepository>();
        // These four classes throw NotSupportedException from every member, so they resolve but
        // cannot be used.
        services.AddScoped<ICurrentInfoRepository, ApiCurrentInfoRepository>();
        services.AddScoped<IMachineInfoRepository, ApiMachineInfoRepository>();
        services.AddScoped<IResourceInfoRepository, ApiResourceInfoRepository>();
        services.AddScoped<ITaskInfoRepository, ApiTaskInfoRepository>();

        return services;
    }
}
