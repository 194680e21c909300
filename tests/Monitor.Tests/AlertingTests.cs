/*
 * Unit tests for the alerting model. They cover how an AlertRule keeps and checks its condition,
 * how an AlertTarget matches and describes servers, and how the disk-space and stopped-service
 * conditions turn a server's telemetry snapshot into observations. Each condition test builds an
 * AlertEvaluationContext with the Context and Disk helpers, calls Evaluate, and reads each
 * observation's Breaching flag, SubId and Detail. The tests share no state.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

namespace Monitor.Tests;

public class AlertingTests
{
    /// <summary>
    /// Builds a context for a server named web01. A resource or service reading left null means
    /// that telemetry has not arrived, and both conditions then return no observations at all.
    /// </summary>
    private static AlertEvaluationContext Context(ResourceInfo? resource = null, ServiceStateInfo? services = null)
        => new() { Server = new Server { Name = "web01" }, Telemetry = new ServerTelemetrySnapshot { Resource = resource, ServiceStates = services } };

    /// <summary>
    /// Builds a resource reading with a single disk. Size and free space are in GB, as the detail
    /// text "600 GB" for a 1000/600 disk shows.
    /// </summary>
    private static ResourceInfo Disk(string name, double size, double free)
        => new() { Disks = [new DiskInfo { DiskName = name, DiskSize = size, DiskFreeSpace = free }] };

    [Fact]
    public void Rule_stores_its_condition_and_refuses_an_invalid_one()
    {
        // A new rule starts with a stopped-service condition whose list of service names is empty.
        AlertRule rule = new();
        Assert.Empty(Assert.IsType<ServiceStoppedCondition>(rule.GetCondition()).ServiceNames);

        rule.SetCondition(new DiskSpaceLowCondition { MinFreePercent = 15, DiskName = "C:" });
        var condition = Assert.IsType<DiskSpaceLowCondition>(rule.GetCondition());
        Assert.Equal((AlertConditionType.DiskSpaceLow, 15d, "C:"), (rule.ConditionType, condition.MinFreePercent, condition.DiskName));

        // The blank service name makes SetCondition throw, and the next line shows the rule still
        // holds the disk condition, so validation runs before anything is stored.
        Assert.Throws<ArgumentException>(() => rule.SetCondition(new ServiceStoppedCondition { ServiceNames = [" "] }));
        Assert.Equal(AlertConditionType.DiskSpaceLow, rule.ConditionType);
        // A condition type number that has no deserializer is refused with
        // ArgumentOutOfRangeException instead of yielding a null condition.
        Assert.Throws<ArgumentOutOfRangeException>(() => AlertConditions.Deserialize((AlertConditionType)7, "{}"));
    }

    [Fact]
    public void Target_matches_describes_and_refuses_a_server_with_a_group()
    {
        Server server = new() { Id = "s1", ServerGroupId = "web", ServerEnvironmentId = "prod" };

        // An empty target matches any server. Every field that is set must agree, so the test
        // environment fails to match. The id comparison is case-sensitive, so S1 does not match
        // s1.
        Assert.True(new AlertTarget().Matches(server));
        Assert.True(new AlertTarget { ServerGroupId = "web", ServerEnvironmentId = "prod" }.Matches(server));
        Assert.False(new AlertTarget { ServerGroupId = "web", ServerEnvironmentId = "test" }.Matches(server));
        Assert.False(new AlertTarget { ServerId = "S1" }.Matches(server));

        Assert.Equal("every server", new AlertTarget().Describe());
        Assert.Equal("group web and environment prod", new AlertTarget { ServerGroupId = "web", ServerEnvironmentId = "prod" }.Describe());
        // When both are set, the server id wins over the group in the description, even though
        // Validate below refuses that pair.
        Assert.Equal("server s1", new AlertTarget { ServerId = "s1", ServerGroupId = "web" }.Describe());

        new AlertTarget { ServerGroupId = "web", ServerEnvironmentId = "prod" }.Validate();
        Assert.Throws<ArgumentException>(() => new AlertTarget { ServerId = "s1", ServerGroupId = "web" }.Validate());
    }

    [Fact]
    public void Disk_space_breaches_on_either_threshold()
    {
        // With both thresholds set, a disk breaches when it crosses either one.
        DiskSpaceLowCondition condition = new() { MinFreePercent = 15, MinFreeGb = 50 };

        Assert.Equal("any disk below 15% free or 50 GB free", condition.Describe());
        // 20 of 200 is 10% free; 100 of 1000 is 10% free too; 60 of 100 breaches neither.
        Assert.True(condition.Evaluate(Context(Disk("C:", 200, 20))).Single().Breaching);
        // With only the GB threshold set, 40 GB free breaches because 40 is below 50, even though
        // no percent threshold applies.
        Assert.True(new DiskSpaceLowCondition { MinFreeGb = 50 }.Evaluate(Context(Disk("C:", 1000, 40))).Single().Breaching);
        // 600 of 1000 GB is 60% free, which clears both 15% and 50 GB. SubId is the disk name, so
        // each disk is tracked separately.
        ConditionObservation clear = condition.Evaluate(Context(Disk("C:", 1000, 600))).Single();
        Assert.Equal((false, "C:", "Disk C: on web01 has 60% (600 GB) free"), (clear.Breaching, clear.SubId, clear.Detail));

        // A named disk limits evaluation to that disk. C: is skipped entirely and produces no
        // observation, not even a clear one.
        Assert.Empty(new DiskSpaceLowCondition { MinFreePercent = 15, DiskName = "D:" }.Evaluate(Context(Disk("C:", 200, 20))));
        Assert.Empty(condition.Evaluate(Context()));
    }

    [Fact]
    public void Disk_space_refuses_missing_or_out_of_range_thresholds()
    {
        // A condition needs at least one threshold. A percent above 100 is refused, and so is a GB
        // value of zero.
        Assert.Throws<ArgumentException>(() => new DiskSpaceLowCondition().Validate());
        Assert.Throws<ArgumentException>(() => new DiskSpaceLowCondition { MinFreePercent = 101 }.Validate());
        Assert.Throws<ArgumentException>(() => new DiskSpaceLowCondition { MinFreeGb = 0 }.Validate());
    }

    [Fact]
    public void Service_stopped_breaches_on_a_missing_or_stopped_service()
    {
        // The blank name is dropped, so three observations come back, one per real name, in list
        // order.
        ServiceStoppedCondition condition = new() { ServiceNames = ["W3SVC", "Spooler", "SQL", " "] };
        // Service names match without regard to case, so w3svc matches W3SVC. Spooler's state
        // leaves IsRunning at its default, and it counts as stopped.
        ServiceStateInfo states = new() { States = [new ServiceState { Name = "w3svc", IsRunning = true }, new ServiceState { Name = "Spooler" }] };

        var observations = condition.Evaluate(Context(services: states));

        Assert.Equal([false, true, true], observations.Select(o => o.Breaching));
        // A name with no state at all is reported as not installed, not as stopped.
        Assert.Equal("Service SQL is not installed on web01", observations[2].Detail);
        // The description lists the real names only and leaves out the blank one.
        Assert.Equal("service(s) not running: W3SVC, Spooler, SQL", condition.Describe());
        Assert.Empty(condition.Evaluate(Context()));
        Assert.Throws<ArgumentException>(() => new ServiceStoppedCondition().Validate());
    }
}
