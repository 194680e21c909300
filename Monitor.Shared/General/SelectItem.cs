/*
 * A plain id and name pair; Empty() returns an item with an empty Id and "--" as its Name.
 */
namespace Monitor.Shared.General
{
    public class SelectItem : ISelectItem
    {
        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public static SelectItem Empty()
        {
            return new SelectItem {
                Id = "",
                Name = "--"
            };
        }
    }
}
