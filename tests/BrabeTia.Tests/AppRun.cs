using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrabeTia.Tests
{
    /// <summary>
    /// Starts the app as a user does (the program of stubs/Android), types the commands into its
    /// text screen and keeps what it printed: one screen after the start and one after each command.
    /// </summary>
    public class AppRun
    {
        public string Output { get; }
        public string[] Screens { get; }
        public int ExitCode { get; }

        public AppRun(params string[] commands)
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
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120000), "the app did not end");
            Output = output.Result;
            ExitCode = process.ExitCode;
            Screens = ("\n" + Output).Split("\n> ").ToArray();
        }

        /// <summary>The screen printed after the last command (or after the start).</summary>
        public string Last => Screens[Screens.Length - 1];

        /// <summary>The screen printed after the command that starts with the given text.</summary>
        public string After(string command) =>
            Screens.LastOrDefault(s => s.StartsWith(command)) ?? throw new ArgumentException("no command " + command + " in:\n" + Output);
    }
}
