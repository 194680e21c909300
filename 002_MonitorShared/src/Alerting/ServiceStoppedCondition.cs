using System;
using System.Collections.Generic;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// Breaching while services matching <see cref="Pattern"/> are stopped.
    /// </summary>
    public sealed class ServiceStoppedCondition : IAlertCondition
    {
        public AlertConditionType Type
        {
            get
            {
                return AlertConditionType.ServiceStopped;
            }
        }

        /// <summary>
        /// Empty alerts on any stopped services.
        /// Otherwise only services matching this pattern.
        /// </summary>
        /// <remarks>Matched against both the service name and its display name, so a pattern
        /// written for either one works. Resolved when the condition is evaluated rather than
        /// when it is created, so this condition is valid before a single server has reported.</remarks>
        public string Pattern
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Every pattern is accepted, since it is only resolved at evaluation.
        /// </summary>
        public void Validate()
        {
        }

        public string Describe()
        {
            return string.IsNullOrWhiteSpace(Pattern) ? "any service stopped" : $"service '{Pattern}' stopped";
        }

        public IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context)
        {
            ArgumentNullException.ThrowIfNull(context);

            // With no service telemetry, nothing is observed.
            var services = context.Telemetry.Resource?.Services;
            if (services == null)
            {
                return Array.Empty<ConditionObservation>();
            }

            var observations = new List<ConditionObservation>();

            foreach (var service in services)
            {
                // A blank Pattern includes every service.
                if (!string.IsNullOrWhiteSpace(Pattern) && !service.IsMatchingPattern(Pattern))
                {
                    continue;
                }

                // Identified by the service's name rather than by the pattern that matched it,
                // so that renaming the alert's pattern cannot orphan services already tracked.
                observations.Add(new ConditionObservation(
                    service.ServiceName,
                    service.IsStopped,
                    service.Name,
                    service.IsStopped
                        ? $"Service {service.Name} is stopped"
                        : $"Service {service.Name} is running"));
            }

            return observations;
        }
    }
}
