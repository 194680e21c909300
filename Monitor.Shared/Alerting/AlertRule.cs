using System;

using Monitor.Shared.Notifications;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// An alert rule: an <see cref="IAlertCondition"/>, a severity, and an optional sustain
    /// period - together with a target saying which servers it applies to.
    /// </summary>
    public class AlertRule
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Enabled { get; set; } = true;

        /// <summary>Which servers the condition is evaluated against.</summary>
        public AlertTarget Target { get; set; } = new AlertTarget();

        /// <summary>
        /// Defaults to ServiceStopped with "{}", so a fresh rule reads back as a
        /// ServiceStoppedCondition with no ServiceNames, which watches nothing until one is named.
        /// </summary>
        public AlertConditionType ConditionType { get; set; }
        public string ConditionJson { get; set; } = "{}";

        /// <summary>Category of the notification a firing alert creates.</summary>
        public string Category { get; set; } = string.Empty;

        /// <summary>Priority of the notification a firing alert creates.</summary>
        public int Priority { get; set; } = NotificationRules.DefaultPriority;

        /// <summary>Seconds the condition must hold before the alert fires. 0 fires on the first breaching evaluation.</summary>
        public int ForSeconds { get; set; }

        public string Description { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

        /// <summary>The condition, deserialized from its stored JSON.</summary>
        public IAlertCondition GetCondition()
        {
            // Deserialized anew on every call; edits to the result are not stored until passed to
            // SetCondition.
            return AlertConditions.Deserialize(ConditionType, ConditionJson);
        }

        /// <summary>Stores a condition, serialized, alongside the type that names it.</summary>
        public void SetCondition(IAlertCondition condition)
        {
            ArgumentNullException.ThrowIfNull(condition);
            // Validates before assigning, so a refused condition leaves both the type and the JSON
            // unchanged.
            condition.Validate();
            // Type and payload are set together so the discriminator always matches the JSON.
            ConditionType = condition.Type;
            ConditionJson = AlertConditions.Serialize(condition);
        }

        public override string ToString()
        {
            return $"{Name} ({ConditionType} on {Target.Describe()})";
        }
    }
}
