// How an application reports to the monitoring server.
// Usage: dotnet run --project examples/ReportExample -- http://127.0.0.1:5080 abc
using Monitor.Client;
using Monitor.Client.Notifications;
using Monitor.Shared.SystemStatuses;

// Both the server URL and the client key are required; with fewer arguments the program prints its
// usage and exits with code 1.
if (args.Length < 2)
{
    Console.WriteLine("Usage: ReportExample <server url> <client key>");
    return 1;
}

const string systemName = "Nightly import";
// One connection serves both the client set up next and the repository read at the end, so every
// call goes to the same server with the same key.
ResilientClientKeyApiConnection connection = new(args[0], args[1]);
MonitorClient.Instance = new MonitorClientConnection(connection, "Example", systemName);

Console.WriteLine($"System exists: {await MonitorClient.EnsureSystemExistsAsync()}");
Console.WriteLine($"Status set to Running: {await MonitorClient.SetStatusSuccessAsync(CurrentStatus.Running, "Importing")}");
Console.WriteLine($"Notified: {await MonitorClient.NotifyAsync("Import started", category: "Import")}");
Console.WriteLine($"Notified: {await MonitorClient.NotifyAsync("Rows rejected", value: 12, priority: 2, category: "Import")}");

int handled = await MonitorClient.Instance.HandleNotificationBySystemAsync("Import finished", "ReportExample", systemName, "Import");
Console.WriteLine($"Handled: {handled}");

Console.WriteLine("The server now holds:");
// Reads back by system name, through the same connection, what the calls above left on the server.
foreach (var notification in await new ApiNotificationRepository(connection).GetNotificationsAsync(systemName))
{
    Console.WriteLine($"  {notification} ({notification.Category}, priority {notification.Priority}, handled: {notification.IsHandled})");
}
return 0;
