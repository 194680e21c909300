namespace Monitor.Client.Notifications;

using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Monitor.Shared.Notifications;

/// <summary>
/// API-based repository that preserves the original <see cref="INotificationRepository"/> contract.
/// </summary>
public class ApiNotificationRepository : INotificationRepository
{
    /// <summary>
    /// The HTTP client used to send requests to the "api/notification" endpoint.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// The HTTP client used to send requests to the "api/health" endpoint.
    /// </summary>
    private readonly HttpClient healthClient;

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiNotificationRepository"/> class.
    /// </summary>
    /// <param name="connection">Connection to endpoint</param>
    public ApiNotificationRepository(IApiConnection connection)
    {
        // Notifications and the count come from two different endpoints, so this repository holds
        // two clients.
        httpClient = connection.CreateHttpClient("api/notification");
        // Only GetNumberOfNotifications goes through this client, and it reads the count from the
        // health check.
        healthClient = connection.CreateHttpClient("api/health");
    }

    /// <summary>
    /// Gets the number of notifications
    /// </summary>
    /// <returns>Number of Notifications, or -1 when the health check returned nothing</returns>
    public async Task<int> GetNumberOfNotifications()
    {
        // The count is taken from the health check result rather than from the notification
        // endpoint.
        var health = await ApiRequest.GetJsonAsync<CheckResult>(healthClient, "Check");
        // A missing health result gives -1, so callers can tell "no answer" apart from zero
        // notifications.
        return health?.NumberOfNotifications ?? -1;
    }

    /// <summary>
    /// Method for getting unhandled notifications.
    /// </summary>
    /// <returns>Returns unhandled notifications</returns>
    public async Task<IEnumerable<Notification>> GetUnhandledNotificationsAsync()
        => await ApiRequest.GetJsonListAsync<Notification>(httpClient, "Unhandled");

    /// <summary>
    /// Returns the notifications for the specified system
    /// </summary>
    /// <param name="systemName">The wanted system</param>
    /// <returns>A collection of Notifications</returns>
    public async Task<IEnumerable<Notification>> GetNotificationsAsync(string systemName)
        => await ApiRequest.GetJsonListAsync<Notification>(httpClient, $"System/"
                                                                       + ApiRequest.Segment(systemName, nameof(systemName)));

    /// <summary>
    /// Returns the specified notification
    /// </summary>
    /// <param name="notificationID">The Id of the notification</param>
    /// <returns>The notification</returns>
    public Task<Notification> GetNotificationAsync(long notificationID)
        => ApiRequest.GetJsonAsync<Notification>(httpClient, notificationID.ToString());

    /// <summary>
    /// Adds a notification.
    /// The id is returned so it can be used for instance to add emails.
    /// </summary>
    /// <param name="addRequest"></param>
    /// <param name="defaults">The optional defaults</param>
    public async Task<Notification> AddNotificationAsync(AddRequest addRequest, NotificationDefaults defaults = null)
    {
        // A null body after a successful post is reported as not found instead of being returned.
        return await ApiRequest.CallJsonAsync<Notification>(httpClient, HttpMethod.Post, "", addRequest)
               ?? throw MonitorApiException.NotFound(HttpMethod.Post, ApiRequest.Resolve(httpClient, ""),
                   "the notification was accepted but nothing came back");
    }

    /// <summary>
    /// For handling a notification.
    /// </summary>
    /// <param name="notification">Notification to handle</param>
    public async Task<Notification> HandleNotificationAsync(HandleRequest notification)
    {
        // NotFound and Conflict are both expected here, and each is mapped to its own outcome
        // below.
        var response =
            await ApiRequest.CallAsync(httpClient, HttpMethod.Patch, "Handle", notification,
                System.Net.HttpStatusCode.NotFound, System.Net.HttpStatusCode.Conflict);

        // An unknown notification gives null instead of an exception.
        if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            return null;

        // A notification that was already handled is reported as an InvalidOperationException.
        if (response.StatusCode == System.Net.HttpStatusCode.Conflict)
            throw new InvalidOperationException(await ApiRequest.RefusalAsync(
                response, $"Notification {notification.NotificationID} is already handled"));

        // This can still return null when the success body is empty.
        return await ApiRequest.ReadJsonAsync<Notification>(response);
    }

    /// <summary>
    /// For handling notifications by system
    /// </summary>
    /// <param name="handleBySystemRequest"></param>
    /// <returns>Number of notifications handled</returns>
    public async Task<int> HandleNotificationBySystemAsync(HandleBySystemRequest handleBySystemRequest)
    {
        // The request is validated locally before any HTTP call is made.
        handleBySystemRequest.Validate();

        // The response body is read as an int, which is the number of notifications handled.
        return await ApiRequest.CallJsonAsync<int>(httpClient, HttpMethod.Patch, "HandleBySystem",
            handleBySystemRequest);
    }

    /// <summary>
    /// Saves a new Notification through the "Safe" endpoint.
    /// </summary>
    public async Task AddNotificationSafeAsync(AddRequest addRequest)
    {
        // The "Safe" route neither reads nor returns a body.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Post, "Safe", addRequest);
    }

    /// <summary>
    /// For handling a notification through the "Safe/Handle" endpoint.
    /// </summary>
    /// <param name="notification">Notification to handle</param>
    public async Task HandleNotificationSafeAsync(HandleRequest notification)
    {
        // Unlike HandleNotificationAsync, this path expects no status codes, so NotFound and
        // Conflict are not mapped to special outcomes.
        await ApiRequest.CallAsync(httpClient, HttpMethod.Patch, "Safe/Handle", notification);
    }

    // Notifications are not edited, imported or deleted over the api.
    public Task<Notification> UpdateNotificationAsync(Notification notification) => throw new NotSupportedException();

    /// <summary>
    /// Importing is not supported over the api and always throws.
    /// </summary>
    public Task ImportAsync(Notification notification) => throw new NotSupportedException();

    /// <summary>
    /// Deleting is not supported over the api and always throws.
    /// </summary>
    public Task DeleteNotificationAsync(long notificationID) => throw new NotSupportedException();
}
