using System.Security.Claims;

namespace Monitor.Shared.Security
{
    /// <summary>
    /// How a signed-in user comes to hold a role: through the principal's roles, or through
    /// a role claim in any of the accepted claim types.
    /// </summary>
    public static class MonitorRoleRules
    {
        // JWT bearer delivery produces a `roles` claim; some writers use these instead.
        private static readonly string[] RoleClaimTypes =
        {
            "roles",
            "role",
            ClaimTypes.Role
        };

        /// <summary>
        /// True when an authenticated user holds one of the administrator roles.
        /// </summary>
        public static bool IsAdministrator(ClaimsPrincipal? user, string[] adminRoles)
            => Authenticated(user) && HoldsOneOf(user, adminRoles);

        /// <summary>
        /// True for the User role as such: a signed-in user with the User role, or an
        /// administrator, which the role hierarchy levels upwards.
        /// </summary>
        public static bool IsUser(ClaimsPrincipal? user, string[] userRoles, string[] adminRoles)
            => Authenticated(user) && (HoldsOneOf(user, userRoles) || HoldsOneOf(user, adminRoles));

        /// <summary>
        /// False for a null principal, so the public checks never throw on null. Any one
        /// authenticated identity is enough, not only the primary one.
        /// </summary>
        private static bool Authenticated(ClaimsPrincipal? user)
            => user is not null && user.Identities.Any(identity => identity.IsAuthenticated);

        // An empty list names no role, so no one holds one of it.
        private static bool HoldsOneOf(ClaimsPrincipal? user, string[] roles)
            => roles is not null
               && user is not null && roles.Any(role => Holds(user, role));

        /// <summary>
        /// IsInRole checks only each identity's own role claim type. The claim scan also accepts
        /// "roles", "role" or ClaimTypes.Role, and compares both the type and the value ignoring
        /// case.
        /// </summary>
        private static bool Holds(ClaimsPrincipal user, string role)
            => user.IsInRole(role)
               || user.Claims.Any(claim => RoleClaimTypes.Contains(claim.Type, StringComparer.OrdinalIgnoreCase)
                                           && string.Equals(claim.Value, role, StringComparison.OrdinalIgnoreCase));
    }
}
