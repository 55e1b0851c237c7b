// Stand-in for Android starting the app: creates the MainLauncher activity of src/Droid, calls its
// OnCreate on the main thread, then runs the text screen on standard input until quit.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace BrabeTia.Droid
{
    static class Program
    {
        static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Console.InputEncoding = Encoding.UTF8;
            MainLoop.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainLoop());

            var launcher = typeof(Program).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(launcher);
            var screen = new Screen();
            if (int.TryParse(Environment.GetEnvironmentVariable("BRABETIA_IDLE_TIMEOUT_MS"), out int timeout))
                screen.IdleTimeoutMs = timeout;
            // OnCreate always gets a null bundle here, as Android passes on a first start; Android
            // passes the saved state when it recreates the activity.
            Run(() => launcher.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null }));
            screen.WaitIdle();
            screen.Print();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "")
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                Run(() => screen.Execute(line));
                screen.WaitIdle();
                screen.Print();
            }
            return 0;
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine((e is ArgumentException ? "error: " : "exception: ") + e.Message);
            }
        }
    }
}
