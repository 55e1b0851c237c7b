using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace BrabeTia.Tests
{
    /// <summary>
    /// The bank stand-in, started in this process with a fresh store from its seed data.
    /// </summary>
    public sealed class BankRun : IDisposable
    {
        readonly WebApplication app;

        /// <summary>Starts the bank; seedFile replaces its seed data (default: seed.json).</summary>
        public BankRun(string seedFile = null)
        {
            app = BankServer.Bank.Start(seedFile);
        }

        /// <summary>The code or password in the last SMS sent to the phone.</summary>
        public string LastSms(string phone)
        {
            lock (BankServer.Bank.SentSms)
                return BankServer.Bank.SentSms.Last(s => s.Phone == phone).Code;
        }

        /// <summary>Starts the bank on a copy of its seed data with one of its lists changed.</summary>
        public BankRun(string list, Action<JsonArray> change)
        {
            var root = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "BankServerData", "seed.json")),
                null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            change(root[list].AsArray());
            var file = Path.GetTempFileName();
            File.WriteAllText(file, root.ToJsonString());
            try { app = BankServer.Bank.Start(file); }
            finally { File.Delete(file); }
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
            app.DisposeAsync().AsTask().Wait();
        }
    }
}
