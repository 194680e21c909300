namespace Monitor.Shared.ServerInformation;

/// <summary>
/// Provides storage for <see cref="TaskInfo"/> instances.
/// </summary>
public interface ITaskInfoRepository
{
    /// <summary>
    /// Adds task information.
    /// </summary>
    /// <param name="taskInfo">The task information to add.</param>
    /// <returns>An object that represents the async operation.</returns>
    Task AddAsync(TaskInfo taskInfo);

    /// <summary>
    /// Gets all task information for a server, newest first.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The task information recorded for the server.</returns>
    Task<List<TaskInfo>> GetForServerAsync(string serverId);

    /// <summary>
    /// Gets the latest task information for a server.
    /// </summary>
    /// <param name="serverId">The identifier of the server.</param>
    /// <returns>The latest task information, or null if there are no results.</returns>
    Task<TaskInfo?> GetLatestAsync(string serverId);

    /// <summary>
    /// Gets the task information with the given identifier.
    /// </summary>
    /// <param name="id">The identifier of the task information.</param>
    /// <returns>The requested task information, or null if there are no results.</returns>
    Task<TaskInfo?> GetAsync(string id);
}
