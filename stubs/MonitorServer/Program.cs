// An in-memory stand-in for the monitoring server, not the server itself. It serves the routes that
// Monitor.Client calls and keeps what they send in memory until it stops.
// Start: dotnet run --project stubs/MonitorServer -- --urls http://127.0.0.1:5080 [--ClientKey abc]
Monitor.Stub.MonitorServer.Build(args).Run();
