namespace Monitor.Shared.General;

/// <summary>
/// Interface for a class that represents an item in a select list.
/// </summary>
public interface ISelectItem
{
    /// <summary>
    /// Gets or sets the item identity.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the item name.
    /// </summary>
    public string Name { get; set; }
}
