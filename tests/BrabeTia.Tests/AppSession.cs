using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeTia.Tests
{
    /// <summary>
    /// The app started as a user starts it (the program of stubs/Android), driven through its text
    /// screen one command at a time; Screen is what it printed after the last command.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        readonly Process process;

        public string Screen { get; private set; }

        public AppSession()
        {
            var dir = AppContext.BaseDirectory;
            var config = new DirectoryInfo(dir).Parent.Name;
            var root = Path.GetFullPath(Path.Combine(dir, "../../../../.."));
            var program = Path.Combine(root, "stubs/Android/bin", config, "net10.0/BrabeTia.Android.dll");
            var start = new ProcessStartInfo("dotnet", "\"" + program + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                UseShellExecute = false,
            };
            start.Environment["BRABETIA_IDLE_TIMEOUT_MS"] = "20000";
            process = Process.Start(start);
            Screen = ReadScreen();
        }

        /// <summary>Types one command and returns the screen printed after it.</summary>
        public string Do(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            return Screen = ReadScreen();
        }

        /// <summary>Runs the commands in turn and returns the last screen.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Do(command);
            return Screen;
        }

        /// <summary>Whether the app has ended by itself.</summary>
        public bool Closed => process.WaitForExit(10000);

        string ReadScreen()
        {
            var lines = new List<string>();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "")
                lines.Add(line);
            return string.Join("\n", lines);
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }

        /// <summary>The steps from Welcome through Login's sign-in button.</summary>
        public string SignIn(string phone, string password) =>
            Do("swipe SwipeView1", "type UserName " + phone, "type Password " + password, "tap Login_Clicked");

        /// <summary>A new session signed in, with the notice that Home shows answered.</summary>
        public static AppSession SignedIn(string phone, string password)
        {
            var app = new AppSession();
            app.SignIn(phone, password);
            Assert.Contains("== Home", app.Do("answer موافق"));
            return app;
        }

        /// <summary>Checks that the alert with the message is open and answers it.</summary>
        public string Alert(string message)
        {
            Assert.Contains("alert: " + message + " [موافق]", Screen);
            return Do("answer موافق");
        }
    }
}
