namespace Monitor.Shared.Reporting;

/// <summary>
/// The kinds of report the application can produce.
/// </summary>
public enum ReportKind
{
    /// <summary>
    /// A workbook listing every server already recorded.
    /// </summary>
    MachineInventory,

    /// <summary>
    /// A point in time software licence review across the fleet.
    /// </summary>
    SoftwareLicence,
}
