using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Reporting
{
    /// <summary>
    /// Which machines a report is about: empty fields and an empty type list are "all",
    /// and several device types are matched as one (servers and desktops together).
    /// One scope, one definition of a match, for every report.
    /// </summary>
    public class ReportScope
    {
        public string ServerGroupId { get; set; } = string.Empty;
        public string ServerEnvironmentId { get; set; } = string.Empty;
        public List<DeviceType> DeviceTypes { get; set; } = new();
        public bool IncludeInactive { get; set; }

        /// <summary>True when the server is in scope for this report.</summary>
        public bool Matches(Server server)
        {
            ArgumentNullException.ThrowIfNull(server);
            // Inactive machines are ruled out before any other test unless IncludeInactive is set.
            if (server.Inactive && !IncludeInactive)
                return false;
            // Ids compare exactly, case included. An empty id in the scope skips the test.
            if (Set(ServerGroupId) && !Same(server.ServerGroupId, ServerGroupId))
                return false;
            if (Set(ServerEnvironmentId) && !Same(server.ServerEnvironmentId, ServerEnvironmentId))
                return false;
            return DeviceTypes.Count == 0 || DeviceTypes.Contains(server.DeviceType);
        }

        /// <summary>One line saying what is in scope.
        /// Groups and environments are named where a name is known, shown by id where not.</summary>
        public string Describe(string? groupName = null, string? environmentName = null)
        {
            var parts = new List<string>();
            // Sorted, so the same set of types reads the same whatever order it was chosen in.
            parts.Add(DeviceTypes.Count > 0
                ? string.Join(" and ", DeviceTypes.OrderBy(type => type).Select(Plural))
                : "all machines");
            if (Set(ServerGroupId))
                parts.Add("in group " + Or(groupName, ServerGroupId));
            if (Set(ServerEnvironmentId))
                parts.Add("in environment " + Or(environmentName, ServerEnvironmentId));
            if (IncludeInactive)
                parts.Add("including inactive");
            return string.Join(", ", parts);
        }

        /// <summary>
        /// Any type other than Desktop or Laptop reads as "servers".
        /// </summary>
        private static string Plural(DeviceType type) => type switch
        {
            DeviceType.Desktop => "desktops",
            DeviceType.Laptop => "laptops",
            _ => "servers"
        };

        /// <summary>
        /// A null, empty or whitespace name falls back to the id.
        /// </summary>
        private static string Or(string? name, string id)
            => string.IsNullOrWhiteSpace(name) ? id : name;

        /// <summary>
        /// Only null or empty counts as unset. A whitespace id is still set and must match exactly.
        /// </summary>
        private static bool Set(string value) => !string.IsNullOrEmpty(value);

        private static bool Same(string? a, string b) => string.Equals(a, b, StringComparison.Ordinal);
    }

}  // End Namespace Monitor.Shared.Reporting
