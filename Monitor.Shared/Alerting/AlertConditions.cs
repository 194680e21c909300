using System;
using System.Text.Json;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// Serializes alert conditions for storage in <c>ConditionJson</c>, and maps each
    /// <see cref="AlertConditionType"/> back to its concrete type. The type is the
    /// discriminator, so it is kept in its own column rather than inside the payload.
    /// </summary>
    public static class AlertConditions
    {
        /// <summary>
        /// Case-insensitive names let stored payloads bind whatever their property casing. The
        /// setting affects reading only.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        };

        /// <summary>Writes a condition as JSON, using its own concrete type rather than the interface.</summary>
        /// <remarks>
        /// The concrete type is given on purpose. Handing the interface over would serialize only
        /// the members it declares, and lose the condition's own parameters.
        /// </remarks>
        public static string Serialize(IAlertCondition condition)
        {
            ArgumentNullException.ThrowIfNull(condition);
            return JsonSerializer.Serialize(condition, condition.GetType(), Options);
        }

        /// <summary>Reads a condition back out of its stored JSON, whatever its concrete type.</summary>
        public static IAlertCondition Deserialize(AlertConditionType type, string? json)
        {
            // Blank JSON becomes "{}", giving a condition with default values. A stored "null"
            // deserializes to null and is replaced the same way.
            var payload = string.IsNullOrWhiteSpace(json) ? "{}" : json;

            // No Validate here: a stored payload is returned as read. An unknown type throws
            // rather than defaulting.
            return type switch
            {
                AlertConditionType.ServiceStopped => JsonSerializer.Deserialize<ServiceStoppedCondition>(payload, Options) ?? new ServiceStoppedCondition(),
                AlertConditionType.DiskSpaceLow => JsonSerializer.Deserialize<DiskSpaceLowCondition>(payload, Options) ?? new DiskSpaceLowCondition(),
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown alert condition type")
            };
        }
    }
}
