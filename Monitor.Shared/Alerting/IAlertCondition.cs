namespace Monitor.Shared.Alerting;

/// <summary>
/// A condition that, when met, raises an alert on a server.
/// </summary>
public interface IAlertCondition
{
    /// <summary>
    /// Gets the type of condition this represents.
    /// </summary>
    AlertConditionType Type { get; }

    /// <summary>
    /// Validates the condition, throwing <see cref="ArgumentException"/> if it has a problem.
    /// </summary>
    void Validate();

    /// <summary>
    /// Describes the condition in human readable form.
    /// </summary>
    /// <returns>A human readable description of the condition.</returns>
    string Describe();

    /// <summary>
    /// Evaluates the condition against the supplied context, producing one observation per thing
    /// it watches - each service or each drive.
    /// </summary>
    /// <param name="context">The context in which to evaluate.</param>
    /// <returns>The results of the evaluation, one per thing watched.</returns>
    IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context);
}
