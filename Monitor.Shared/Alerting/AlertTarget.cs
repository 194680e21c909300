using System;
using System.Collections.Generic;

using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// Which servers an <see cref="AlertRule"/> applies to: one server, a group, an environment,
    /// or a group and an environment together - where none of those are set, everything.
    ///
    /// <para>A group and an environment set together are a combination: a server must be in
    /// both to match.</para>
    /// </summary>
    public class AlertTarget
    {
        /// <summary>Names one server. Empty when the target is a group or an environment instead.</summary>
        public string ServerId { get; set; } = string.Empty;

        /// <summary>Names a group. Empty when the target does not constrain by group.</summary>
        public string ServerGroupId { get; set; } = string.Empty;

        /// <summary>Names an environment. Empty when the target does not constrain by environment.</summary>
        public string ServerEnvironmentId { get; set; } = string.Empty;

        /// <summary>Whether a server falls inside this target.</summary>
        public bool Matches(Server server)
        {
            // Every set field must match ordinally, which is case-sensitive; unset fields do not
            // constrain. With all three empty, every server matches.
            ArgumentNullException.ThrowIfNull(server);

            if (IsSet(ServerId) && !Same(server.Id, ServerId)) return false;
            if (IsSet(ServerGroupId) && !Same(server.ServerGroupId, ServerGroupId)) return false;
            // Matches applies every set field, even in a combination Validate would refuse.
            if (IsSet(ServerEnvironmentId) && !Same(server.ServerEnvironmentId, ServerEnvironmentId)) return false;

            return true;
        }

        /// <summary>Rejects a target that names a server and a group or environment too.</summary>
        public void Validate()
        {
            // Group and environment together are allowed; only ServerId combined with either is
            // refused.
            if (IsSet(ServerId) && (IsSet(ServerGroupId) || IsSet(ServerEnvironmentId)))
            {
                throw new ArgumentException("An alert target names a specific server, so it cannot also constrain by group or environment", nameof(ServerId));
            }
        }

        /// <summary>A sentence for listings and change history.</summary>
        public string Describe()
        {
            // ServerId takes precedence, so group and environment are left out of the description.
            if (IsSet(ServerId))
            {
                return "server " + ServerId;
            }

            var parts = new List<string>();

            if (IsSet(ServerGroupId))
            {
                parts.Add("group " + ServerGroupId);
            }

            if (IsSet(ServerEnvironmentId))
            {
                parts.Add("environment " + ServerEnvironmentId);
            }

            // For example, "group g1 and environment prod".
            return parts.Count == 0 ? "every server" : string.Join(" and ", parts);
        }

        /// <summary>
        /// Whitespace counts as set; only null or empty is unset.
        /// </summary>
        private static bool IsSet(string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.Ordinal);
        }
    }
}
