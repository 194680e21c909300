using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// What an alert condition is evaluated against: the server itself, and a snapshot of its
    /// telemetry.
    /// </summary>
    public sealed class AlertEvaluationContext
    {
        /// <summary>The server the condition is being evaluated for.</summary>
        public required Server Server { get; init; }

        /// <summary>The server's current telemetry.</summary>
        public required ServerTelemetrySnapshot Telemetry { get; init; }
    }
}
