namespace Monitor.Shared.Watchers;

/// <summary>
/// Interface for any class that is a <see cref="IWatcher"/>.
/// </summary>
public interface IWatcher
{
    /// <summary>
    /// Gets the unique identifier for this Watch.
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// Gets a description for the Watch.
    /// </summary>
    public string Description { get; }

    /// <summary>
    /// Gets the minutes to wait between checks.
    /// </summary>
    public int CheckInterval { get; }

    /// <summary>
    /// Gets a value indicating whether the Watcher is currently watching anything.
    /// </summary>
    public bool IsActive { get; }

    /// <summary>
    /// Starts the watcher watching.
    /// </summary>
    /// <param name="stoppingToken">Token that the service uses to tell the Watcher to stop.</param>
    /// <returns>A task awaiting completion.</returns>
    /// <exception cref="OperationCanceledException">If the watcher is asked to stop while running.</exception>
    public Task Watch(CancellationToken stoppingToken);
}
