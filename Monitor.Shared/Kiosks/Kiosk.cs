/*
 * Models a kiosk and the shapes around it: the stored Kiosk with PinHash, Salt and SetupToken, a
 * KioskSummary that copies everything but those three, the details returned at setup, and the
 * activation and creation requests.
 */
using System;

namespace Monitor.Shared.Kiosks
{
    public class Kiosk
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string PinHash { get; set; } = string.Empty;
        public string Salt { get; set; } = string.Empty;
        public string SetupToken { get; set; } = string.Empty;
        /// <summary>
        /// A new Kiosk starts active and stamps CreatedAt with the UTC time of construction;
        /// SetupTokenUsedAt and LastSeenAt stay null until set.
        /// </summary>
        public bool Active { get; set; } = true;
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The date the kiosk used its setup token. Null until then; setup is pending only while
        /// it has no value.
        /// </summary>
        public DateTime? SetupTokenUsedAt { get; set; }

        public DateTime? LastSeenAt { get; set; }

        /// <summary>
        /// Needs both conditions: a kiosk whose SetupToken is empty is never pending, even with
        /// SetupTokenUsedAt still null.
        /// </summary>
        public bool SetupPending => !SetupTokenUsedAt.HasValue && !string.IsNullOrEmpty(SetupToken);
    }

    public class KioskSummary
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Active { get; set; }
        public bool SetupPending { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime? SetupTokenUsedAt { get; set; }
        public DateTime? LastSeenAt { get; set; }

        /// <summary>
        /// SetupPending is evaluated once here, so the summary keeps the value of that moment and
        /// does not follow later changes to the kiosk.
        /// </summary>
        public static KioskSummary From(Kiosk kiosk)
        {
            return new KioskSummary
            {
                Id = kiosk.Id,
                Name = kiosk.Name,
                Active = kiosk.Active,
                SetupPending = kiosk.SetupPending,
                CreatedAt = kiosk.CreatedAt,
                SetupTokenUsedAt = kiosk.SetupTokenUsedAt,
                LastSeenAt = kiosk.LastSeenAt
            };
        }
    }

    public class KioskSetupDetails
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string SetupUrl { get; set; } = string.Empty;
        public string Pin { get; set; } = string.Empty;
    }

    public class KioskActivationRequest
    {
        public string SetupToken { get; set; } = string.Empty;
        public string Pin { get; set; } = string.Empty;
    }

    public class CreateKioskRequest
    {
        public string Name { get; set; } = string.Empty;
    }
}
