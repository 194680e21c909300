/*
 * Checks the shared monitor rules with plain objects and asserts on what they return: report scope
 * matching and wording, client registration permission and key rules, kiosk setup state, role
 * checks from claims, data folder resolution, the string, date and list helpers, and the text
 * rendered for a task snapshot. The tests share no state, except that the formatting test sets the
 * current culture to invariant for its thread.
 */
using System.Globalization;
using System.Security.Claims;
using Monitor.Shared.ClientRegistrations;
using Monitor.Shared.Configuration;
using Monitor.Shared.Extensions;
using Monitor.Shared.General;
using Monitor.Shared.Kiosks;
using Monitor.Shared.Reporting;
using Monitor.Shared.Security;
using Monitor.Shared.ServerInformation;

namespace Monitor.Tests;

public class SharedRulesTests
{
    [Fact]
    public void Report_scope_matches_and_describes_with_known_names()
    {
        Server desktop = new() { ServerGroupId = "g1", ServerEnvironmentId = "e1", DeviceType = DeviceType.Desktop };
        // The scope matches the desktop's group and device type but names environment e2, while
        // the desktop is in e1, so the match at the false assertion below fails on environment
        // alone.
        ReportScope scope = new() { ServerGroupId = "g1", ServerEnvironmentId = "e2", DeviceTypes = [DeviceType.Laptop, DeviceType.Desktop] };
        List<ServerGroup> groups = [new ServerGroup { Id = "g1", Name = "Web" }];

        // A default scope has no filters and matches any active server; an inactive server is left
        // out unless IncludeInactive is set.
        Assert.True(new ReportScope().Matches(desktop));
        Assert.False(new ReportScope().Matches(new Server { Inactive = true }));
        Assert.True(new ReportScope { IncludeInactive = true }.Matches(new Server { Inactive = true }));
        Assert.False(scope.Matches(desktop));
        Assert.False(new ReportScope { DeviceTypes = [DeviceType.Server] }.Matches(desktop));

        // The environment list is empty, so GetName gives an empty string, yet the expected text
        // still says e2, falling back to the id. The device types are listed desktops first,
        // although the scope lists the laptop first.
        Assert.Equal("desktops and laptops, in group Web, in environment e2", scope.Describe(groups.GetName("g1"), new List<ServerEnvironment>().GetName("e2")));
        Assert.Equal("all machines, including inactive", new ReportScope { IncludeInactive = true }.Describe());
    }

    [Fact]
    public void Client_registration_allows_listed_systems_and_counts_live_keys()
    {
        ClientRegistration registration = new()
        {
            ApplicationName = "Payroll",
            AllowedSystemNames = ["Import"],
            Keys = [new IssuedKey { KeyId = "k1", Label = "live" }, new IssuedKey { KeyId = "k2", RevokedAt = DateTime.UtcNow }],
        };

        // Both the application name and the system name are matched without regard to case.
        Assert.True(registration.CanReport("payroll", "IMPORT"));
        Assert.False(registration.CanReport("Payroll", "Export"));
        // With no allowed system names, any system is accepted; with Active false, nothing is.
        Assert.True(new ClientRegistration { ApplicationName = "Payroll" }.CanReport("Payroll", "Export"));
        Assert.False(new ClientRegistration { ApplicationName = "Payroll", Active = false }.CanReport("Payroll", "Import"));
        // The revoked key k2 is left out of ActiveKeys, yet the summary below still lists both
        // keys.
        Assert.Equal("k1", Assert.Single(registration.ActiveKeys).KeyId);

        ClientRegistrationSummary summary = ClientRegistrationSummary.From(registration);
        Assert.Equal(["k1", "k2"], summary.Keys.Select(key => key.KeyId));
        // Assert.Same expects the summary to hold the very list instance of the registration, so
        // changes to one are seen through the other.
        Assert.Same(registration.AllowedSystemNames, summary.AllowedSystemNames);
    }

    [Fact]
    public void Kiosk_is_pending_until_its_token_is_used()
    {
        Kiosk kiosk = new() { Id = "k1", Name = "Hall", SetupToken = "token" };

        // Setup is pending only while a setup token exists and has no used time; a kiosk without a
        // token is not pending.
        Assert.True(KioskSummary.From(kiosk).SetupPending);
        Assert.False(new Kiosk().SetupPending);
        kiosk.SetupTokenUsedAt = DateTime.UtcNow;
        Assert.False(KioskSummary.From(kiosk).SetupPending);
        Assert.Equal(("k1", "Hall"), (KioskSummary.From(kiosk).Id, KioskSummary.From(kiosk).Name));
    }

    [Fact]
    public void Roles_come_from_any_role_claim_and_an_administrator_is_a_user()
    {
        // The plain "roles" claim type counts as a role claim, as does ClaimTypes.Role.
        ClaimsPrincipal admin = new(new ClaimsIdentity([new Claim("roles", "administrator")], "test"));
        ClaimsPrincipal user = new(new ClaimsIdentity([new Claim(ClaimTypes.Role, "User")], "test"));
        // This identity has no authentication type, so it is not authenticated and fails the
        // administrator check despite its role claim.
        ClaimsPrincipal anonymous = new(new ClaimsIdentity([new Claim("roles", "Administrator")]));
        string[] admins = [MonitorRoles.Administrator];
        string[] users = [MonitorRoles.User];

        Assert.True(MonitorRoleRules.IsAdministrator(admin, admins));
        // An administrator passes IsUser through the admin role list, without holding the user
        // role.
        Assert.True(MonitorRoleRules.IsUser(admin, users, admins));
        Assert.True(MonitorRoleRules.IsUser(user, users, admins));
        Assert.False(MonitorRoleRules.IsAdministrator(user, admins));
        Assert.False(MonitorRoleRules.IsAdministrator(anonymous, admins));
        Assert.False(MonitorRoleRules.IsUser(null, users, admins));
        // With an empty admin role list, nobody is an administrator.
        Assert.False(MonitorRoleRules.IsAdministrator(user, []));
    }

    [Fact]
    public void Data_folder_must_resolve_to_an_absolute_path()
    {
        // Input is trimmed and normalised, so " /var/data/../monitor " collapses to /var/monitor.
        Assert.Equal("/var/monitor", DataFolder.Resolve(" /var/data/../monitor ", "Folder"));
        Assert.Throws<InvalidOperationException>(() => DataFolder.Resolve(" ", "Folder"));
        Assert.Contains("not an absolute path", Assert.Throws<InvalidOperationException>(() => DataFolder.Resolve("data", "Folder")).Message);
        // A placeholder that remains unexpanded, here a variable expected to be unset, is refused
        // rather than kept as literal text.
        Assert.Contains("did not expand", Assert.Throws<InvalidOperationException>(() => DataFolder.Resolve("%MONITOR_UNSET_FOLDER%/data", "Folder")).Message);
    }

    [Fact]
    public void Extensions_clamp_format_and_list()
    {
        // Values are clamped to the range: 250 gives 100 and -5 gives 0; unparsable "x" gives the
        // lower bound 5.
        Assert.Equal(100, "250".AsIntInInterval(0, 100));
        Assert.Equal(0, "-5".AsIntInInterval(0, 100));
        Assert.Equal(5, "x".AsIntInInterval(5, 100));
        Assert.Equal(42, "42".AsIntInInterval(0, 100));

        // Sets the culture for the current thread so the date texts below don't depend on the
        // machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        DateTime earlier = new(2020, 3, 5, 14, 2, 11);
        // Day comes before month: 5 March 2020 renders as 05/03 2020.
        Assert.Equal("05/03 2020 14:02:11", earlier.Output());
        Assert.Equal("05/03 2020", earlier.Output(includeTime: false));
        Assert.Equal(string.Empty, ((DateTime?)null).Output());
        Assert.StartsWith("Today ", DateTime.Now.Output());
        Assert.Equal("Just now", DateTime.Now.Friendly());
        // Partial units are dropped: 5.5 minutes shows as 5 and 3.5 hours as 3; older times fall
        // back to the Output text.
        Assert.Equal("5 minutes ago", DateTime.Now.AddMinutes(-5.5).Friendly());
        Assert.Equal("3 hours ago", DateTime.Now.AddHours(-3.5).Friendly());
        Assert.Equal("05/03 2020 14:02:11", earlier.Friendly());
        Assert.Equal("??", ((DateTime?)null).Friendly());

        List<ServerGroup> groups = [new ServerGroup { Id = "g1", Name = "Web" }, new ServerGroup { Id = "g2", Name = "Db" }];
        Assert.Equal("Db", groups.GetName("g2"));
        Assert.Equal(string.Empty, groups.GetName("g3"));
        // The "--" placeholder is kept first and the groups are appended after it in list order.
        List<SelectItem> items = [SelectItem.Empty()];
        items.AddAsSelectItems(groups);
        Assert.Equal(["--", "Web", "Db"], items.Select(item => item.Name));
        Assert.Equal(["g1", "g2"], groups.AsSelectItems().Select(item => item.Id));
    }

    [Fact]
    public void Task_info_lists_processes_then_services()
    {
        TaskInfo info = new()
        {
            Processes = [new ProcessInfo { Id = 42, Name = "w3wp" }],
            Services = [new ServiceInfo { Name = "W3SVC", DisplayName = "Web", Status = "Running" }],
        };

        // Service properties that are not set still print as empty fields, each followed by " - ".
        Assert.Equal($"Processes:{Environment.NewLine}w3wp - 42{Environment.NewLine}Services:{Environment.NewLine}W3SVC - Web - Running -  -  -  - {Environment.NewLine}", info.Describe());
    }
}
