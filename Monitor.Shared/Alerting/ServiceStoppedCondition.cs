/*
 * Checks a server's latest service-state telemetry against the watched service names and yields
 * one observation per usable name. Validate, Describe and Evaluate all treat blank or whitespace
 * names as absent, so the description and the observations cover the same services. Evaluate
 * compares names ignoring case and flags a service missing from the reading the same as a stopped
 * one.
 */
namespace Monitor.Shared.Alerting;

using Monitor.Shared.ServerInformation;

/// <summary>
/// Fires when one or more named services on the server are not running.
/// </summary>
public sealed class ServiceStoppedCondition : IAlertCondition
{
    /// <summary>
    /// Gets or sets the names of the services to watch.
    /// </summary>
    public List<string> ServiceNames { get; set; } = [];

    /// <inheritdoc />
    public AlertConditionType Type => AlertConditionType.ServiceStopped;

    /// <inheritdoc />
    public void Validate()
    {
        // A list such as ["", " "] is rejected here just as an empty list is.
        if (ServiceNames.Count == 0 || ServiceNames.TrueForAll(string.IsNullOrWhiteSpace))
        {
            throw new ArgumentException("A service-stopped condition must name at least one service to watch", nameof(ServiceNames));
        }
    }

    /// <inheritdoc />
    public string Describe()
    {
        IEnumerable<string> watched = ServiceNames.Where(name => !string.IsNullOrWhiteSpace(name));
        return "service(s) not running: " + string.Join(", ", watched);
    }

    /// <inheritdoc />
    public IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context)
    {
        ArgumentNullException.ThrowIfNull(context);

        // With no service-state reading, or a reading without a list, nothing is observed, so no
        // service is reported as not installed.
        List<ServiceState>? states = context.Telemetry.ServiceStates?.States;
        if (states == null)
        {
            return Array.Empty<ConditionObservation>();
        }

        var observations = new List<ConditionObservation>();
        foreach (string name in ServiceNames.Where(candidate => !string.IsNullOrWhiteSpace(candidate)))
        {
            // The first matching state wins, so "Spooler" matches a reported "spooler"; no match
            // falls to the null arm below.
            ServiceState? state = states.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
            (bool triggered, string detail) = state switch
            {
                null => (true, $"Service {name} is not installed on {context.Server.Name}"),
                { IsRunning: false } => (true, $"Service {name} is not running on {context.Server.Name}"),
                _ => (false, $"Service {name} is running on {context.Server.Name}"),
            };

            observations.Add(new ConditionObservation(name, triggered, name, detail));
        }

        return observations;
    }
}
