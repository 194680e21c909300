using System.Collections.Generic;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// One thing a condition looked at: a service, a disk - and whether it is breaching.
    ///
    /// <see cref="SubId"/> names that thing within the condition, such as a service name or a
    /// disk name, and is how a result is matched back to an alert across evaluations.
    /// </summary>
    public sealed record ConditionObservation(string SubId, bool Breaching, string Subject, string Detail);
}
