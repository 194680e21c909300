/*
 * Holds a client application's registration: which application it is, which systems it may report
 * for, the keys issued to it and whether it is active. The summary classes project a registration,
 * and each of its keys, into list-ready shapes, copying only KeyId, Label and the two dates of a
 * key. The remaining classes carry the input for creating a registration and a key id paired with
 * a key value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Monitor.Shared.Security;

namespace Monitor.Shared.ClientRegistrations
{
    public class ClientRegistration
    {
        public string Id { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public List<string> AllowedSystemNames { get; set; } = [];
        public List<IssuedKey> Keys { get; set; } = [];
        public bool Active { get; set; } = true;
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Gates a report: an inactive registration always refuses, the application name must match
        /// ignoring case, and an empty AllowedSystemNames list admits any system name, e.g. a
        /// registration for "Billing" with no names admits ("billing", "web01").
        /// </summary>
        public bool CanReport(string applicationName, string systemName)
        {
            if (!Active) return false;
            if (!string.Equals(ApplicationName, applicationName, StringComparison.OrdinalIgnoreCase)) return false;
            return AllowedSystemNames.Count == 0 || AllowedSystemNames.Any(allowed => string.Equals(allowed, systemName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Filtered lazily, so each enumeration re-reads Keys; a key counts as active only while
        /// RevokedAt is null.
        /// </summary>
        public IEnumerable<IssuedKey> ActiveKeys => Keys.Where(key => key.RevokedAt == null);
    }

    public class ClientRegistrationSummary
    {
        public string Id { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public List<string> AllowedSystemNames { get; set; } = [];
        public bool Active { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Description { get; set; } = string.Empty;
        public List<ClientKeySummary> Keys { get; set; } = [];

        /// <summary>
        /// AllowedSystemNames is assigned by reference, so the summary and the registration share
        /// one list and a change to either shows in both.
        /// </summary>
        public static ClientRegistrationSummary From(ClientRegistration registration)
        {
            return new ClientRegistrationSummary
            {
                Id = registration.Id,
                ApplicationName = registration.ApplicationName,
                AllowedSystemNames = registration.AllowedSystemNames,
                Active = registration.Active,
                CreatedAt = registration.CreatedAt,
                Description = registration.Description,
                Keys = registration.Keys.Select(ClientKeySummary.From).ToList()
            };
        }
    }

    public class ClientKeySummary
    {
        public string KeyId { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public DateTime? RevokedAt { get; set; }

        public static ClientKeySummary From(IssuedKey key)
        {
            return new ClientKeySummary { KeyId = key.KeyId, Label = key.Label, CreatedAt = key.CreatedAt, RevokedAt = key.RevokedAt };
        }
    }

    public class CreateClientRegistrationRequest
    {
        public string ApplicationName { get; set; } = string.Empty;
        public List<string> AllowedSystemNames { get; set; } = [];
        public string Description { get; set; } = string.Empty;
    }

    public class IssuedClientKey
    {
        public string KeyId { get; set; } = string.Empty;
        public string Key { get; set; } = string.Empty;
    }
}
