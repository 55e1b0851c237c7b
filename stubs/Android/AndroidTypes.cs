// Stand-in for the Android types that src/Droid calls (no Android runs here): the attributes the
// activity carries, its context and window, and the process that CloseApp ends.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();
        public int ThemeResId { get; private set; }

        /// <summary>
        /// Only records the id; Android applies the theme's styles to the views created afterwards.
        /// </summary>
        public virtual void SetTheme(int resid) => ThemeResId = resid;
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
    }

    public class Context
    {
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
    }
}

namespace Android.Content.Res
{
    public class AssetManager { }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        // Ending our own process ends the program, as Android does.
        public static void KillProcess(int pid)
        {
            // Android lets an app kill other processes of its own user id without throwing; this
            // stub throws for any pid but its own.
            if (pid != MyPid())
                throw new InvalidOperationException("only the app's own process can be killed");
            // What the app asked the device to open before it ended (another app takes the screen).
            foreach (var uri in global::Xamarin.Forms.Platform.Android.MainLoop.OpenedUris)
                Console.WriteLine("opened: " + uri);
            Console.WriteLine("app closed");
            Console.Out.Flush();
            Environment.Exit(0);
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Views
{
    [Flags]
    public enum WindowFeatures { Menu = 0, Action = 8 }

    [Flags]
    public enum WindowManagerFlags { TranslucentNavigation = 0x8000000 }

    public class Window
    {
        public WindowFeatures Features { get; private set; }
        public WindowManagerFlags Flags { get; private set; }

        /// <summary>
        /// Always succeeds; Android throws if a feature is requested after the content view is set.
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            Features |= featureId;
            return true;
        }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }
}

namespace Android.Graphics
{
    public class Typeface
    {
        public string AssetPath { get; private set; }

        /// <summary>
        /// Only records the path; Android reads the font file and throws when the asset is missing.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) =>
            new Typeface { AssetPath = path };
    }
}

namespace Android.Widget
{
    public class TextView
    {
        public Android.Graphics.Typeface Typeface { get; set; }
    }

    public class Button : TextView { }

    public class EditText : TextView { }
}
