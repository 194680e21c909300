/*
 * Describes a running process by name and numeric id. ToString and Describe give the same "name -
 * id" text, e.g. "sqlservr - 1234".
 */
namespace Monitor.Shared.ServerInformation
{
    public class ProcessInfo : IInfo
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;

        public override string ToString()
        {
            return $"{Name} - {Id}";
        }
        public string Describe()
        {
            return $"{Name} - {Id}";
        }
    }
}
