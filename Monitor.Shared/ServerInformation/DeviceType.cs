namespace Monitor.Shared.ServerInformation;

/// <summary>
/// The broad category of device, inferred from the hardware each one reports.
/// </summary>
public enum DeviceType
{
    /// <summary>
    /// A server or other permanently plugged in device.
    /// </summary>
    Server,

    /// <summary>
    /// A desktop computer.
    /// </summary>
    Desktop,

    /// <summary>
    /// A laptop computer.
    /// </summary>
    Laptop,
}
