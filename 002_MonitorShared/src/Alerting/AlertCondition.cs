using System.Collections.Generic;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// The kinds of alert condition, stored as the discriminator of a condition's payload.
    /// </summary>
    public enum AlertConditionType
    {
        /// <summary>
        /// Implicit values 0 and 1; ServiceStopped, being 0, is AlertRule's default type. Inserting
        /// a member before existing ones shifts their values.
        /// </summary>
        ServiceStopped,
        DiskSpaceLow
    }

    /// <summary>
    /// One thing a condition looked at: a service, a disk - and whether it is breaching.
    ///
    /// <see cref="SubId"/> names that thing within the condition, such as a service name or a
    /// disk name, and is how a result is matched back to an alert across evaluations.
    /// </summary>
    public sealed record ConditionObservation(string SubId, bool Breaching, string Subject, string Detail);

    /// <summary>
    /// What a condition looks at.
    /// </summary>
    public interface IAlertCondition
    {
        /// <summary>The discriminator stored alongside the serialized payload.</summary>
        AlertConditionType Type { get; }

        /// <summary>Rejects a condition that could never evaluate, before it is stored.</summary>
        void Validate();

        /// <summary>A sentence describing the condition, for alert titles and listings.</summary>
        string Describe();

        /// <summary>What this condition sees, given what telemetry has been collected.</summary>
        IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context);
    }
}
