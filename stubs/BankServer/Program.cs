// Stand-in for the bank's REST API (the real server cannot be had): run it with
// `dotnet run --project stubs/BankServer [-- other-seed.json]`; it listens until Ctrl+C.
var app = BankServer.Bank.Start(args.Length > 0 ? Path.GetFullPath(args[0]) : null);
Console.WriteLine($"Bank stand-in listening on {string.Join(", ", app.Urls)} (Ctrl+C stops it)");
await app.WaitForShutdownAsync();
