using System;
using System.Collections.Generic;
using System.Globalization;

using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting
{
    /// <summary>
    /// Breaches while one of a server's disks has less than the configured free space.
    ///
    /// Both thresholds may be set, and then matching either one is enough - a 50 GB minimum
    /// that should still fire once the drive is half gone. <see cref="DiskName"/> narrows it
    /// to one drive, e.g. 'C:'; left empty, every disk is watched.
    /// </summary>
    public sealed class DiskSpaceLowCondition : IAlertCondition
    {
        public AlertConditionType Type
        {
            get
            {
                return AlertConditionType.DiskSpaceLow;
            }
        }

        /// <summary>Optional. 0 to 100: alert once a disk has fallen to this percentage of its
        /// size or below free.</summary>
        public double? MinFreePercent
        {
            get;
            set;
        }

        /// <summary>Optional. Gigabytes, alerting once a disk is down to this much free or
        /// less.</summary>
        public double? MinFreeGb
        {
            get;
            set;
        }

        /// <summary>Empty watches every disk. Otherwise only the disk of this name (e.g. 'C:')
        /// is considered.</summary>
        public string DiskName
        {
            get;
            set;
        } = string.Empty;

        public void Validate()
        {
            // At least one threshold is required; the percentage must lie in (0, 100] and the size
            // must be above 0. Only SetCondition calls this; Deserialize does not.
            if (!MinFreePercent.HasValue && !MinFreeGb.HasValue)
            {
                throw new ArgumentException("A disk-space condition must set a percentage threshold, a size threshold, or both", nameof(MinFreePercent));
            }

            if (MinFreePercent is <= 0 or > 100)
            {
                throw new ArgumentException("MinFreePercent must be between 0 and 100", nameof(MinFreePercent));
            }

            if (MinFreeGb is <= 0)
            {
                throw new ArgumentException("MinFreeGb must be greater than 0", nameof(MinFreeGb));
            }
        }

        public string Describe()
        {
            var thresholds = new List<string>();

            if (MinFreePercent.HasValue)
            {
                thresholds.Add($"{MinFreePercent}% free");
            }

            if (MinFreeGb.HasValue)
            {
                thresholds.Add($"{MinFreeGb} GB free");
            }

            var target = string.IsNullOrWhiteSpace(DiskName) ? "any disk" : "disk " + DiskName;

            return target + " below " + string.Join(" or ", thresholds);
        }

        public IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context)
        {
            ArgumentNullException.ThrowIfNull(context);

            // With no disk telemetry, nothing is observed: no disk counts as breaching or as
            // clear.
            var disks = context.Telemetry.Resource?.Disks;
            if (disks == null)
            {
                return Array.Empty<ConditionObservation>();
            }

            var observations = new List<ConditionObservation>();

            foreach (var disk in disks)
            {
                // A blank DiskName watches every disk; otherwise names compare ignoring case.
                if (!string.IsNullOrWhiteSpace(DiskName) && !string.Equals(disk.DiskName, DiskName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A size of 0 gives 0%, which lies at or below any valid percentage, so that disk
                // breaches whenever a percentage threshold is set. 20 free of 200 gives 10%, which
                // breaches a threshold of 15.
                var percentFree = disk.DiskSize > 0 ? disk.DiskFreeSpace / disk.DiskSize * 100d : 0d;
                // DiskFreeSpace is compared with MinFreeGb as is, with no conversion.
                var gbFree = disk.DiskFreeSpace;

                // Either threshold alone is enough, and both bounds are inclusive.
                var breaching = MinFreePercent.HasValue && percentFree <= MinFreePercent.Value
                    || MinFreeGb.HasValue && gbFree <= MinFreeGb.Value;

                var measured = Number(percentFree) + "% (" + Number(gbFree) + " GB) free";
                var detail = breaching
                    ? $"Disk {disk.DiskName} on {context.Server.Name} has {measured}, below {Describe()}"
                    : $"Disk {disk.DiskName} on {context.Server.Name} has {measured}";

                // The disk name is the SubId, so two disks with the same name share one identity.
                observations.Add(new ConditionObservation(disk.DiskName, breaching, disk.DiskName, detail));
            }

            return observations;
        }

        private static string Number(double value)
        {
            // Invariant culture, at most one decimal: 12.345 gives "12.3" and 10 gives "10".
            return value.ToString("0.#", CultureInfo.InvariantCulture);
        }
    }
}
