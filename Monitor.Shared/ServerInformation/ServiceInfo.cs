/*
 * Describes a service with its name, display name, status, start mode, type, path and exit code,
 * all kept as strings. ToString gives a short "name in status" line, e.g. "Spooler in Running",
 * while Describe joins every field with " - " in declaration order.
 */
namespace Monitor.Shared.ServerInformation
{
    public class ServiceInfo : IInfo
    {
        public string Name { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
        public string StartMode { get; set; } = string.Empty;
        public string ServiceType { get; set; } = string.Empty;
        public string PathName { get; set; } = string.Empty;
        public string ServiceSpecificExitCode { get; set; } = string.Empty;

        public override string ToString()
        {
            return Name + " in " + Status;
        }
        public string Describe()
        {
            return $"{Name} - {DisplayName} - {Status} - {StartMode} - {ServiceType} - {PathName} - {ServiceSpecificExitCode}";
        }
    }
}
