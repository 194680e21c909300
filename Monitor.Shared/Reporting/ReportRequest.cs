namespace Monitor.Shared.Reporting
{
    /// <summary>
    /// What a report download is asked for: which report, and which machines it is about.
    /// </summary>
    public class ReportRequest
    {
        public ReportKind Kind { get; set; }

        /// <summary>
        /// Starts as an empty scope, which matches every machine that is not inactive.
        /// </summary>
        public ReportScope Scope { get; set; } = new();
    }
}
