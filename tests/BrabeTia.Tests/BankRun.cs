using System;
using System.Collections.Generic;
using System.Linq;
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

        public void Dispose()
        {
            app.StopAsync().Wait();
            app.DisposeAsync().AsTask().Wait();
        }
    }
}
