/*
 * A snapshot of one server's processes and services at a timestamp, tied to the server by
 * ServerId.
 */
using System.Collections.Generic;

namespace Monitor.Shared.ServerInformation
{
    public class TaskInfo : IInfo, IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public System.DateTime Timestamp { get; set; }

        public string ServerId { get; set; } = string.Empty;
        public List<ProcessInfo> Processes { get; set; } = new();
        public List<ServiceInfo> Services { get; set; } = new();

        /// <summary>
        /// Writes a "Processes:" heading and one Describe line per process, then a "Services:"
        /// heading and one line per service. Empty lists still print both headings.
        /// </summary>
        public string Describe()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Processes:");
            foreach (var process in Processes)
                sb.AppendLine(process.Describe());
            sb.AppendLine("Services:");
            foreach (var service in Services)
                sb.AppendLine(service.Describe());

            return sb.ToString();
        }
    }

}  // End Namespace Monitor.Shared.ServerInformation
