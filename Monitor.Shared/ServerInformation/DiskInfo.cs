namespace Monitor.Shared.ServerInformation;

/// <summary>
/// One disk of a resource reading, its sizes in GB.
/// </summary>
public class DiskInfo
{
    /// <summary>
    /// Gets or sets the name of the disk, such as 'C:'.
    /// </summary>
    public string DiskName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the size of the disk in GB.
    /// </summary>
    public double DiskSize { get; set; }

    /// <summary>
    /// Gets or sets the free space on the disk in GB.
    /// </summary>
    public double DiskFreeSpace { get; set; }
}
