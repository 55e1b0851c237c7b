// Stand-in for the Xamarin.Forms Android platform (no Android runs here): the activity base class,
// Forms.Init with the platform services (main thread, timers, sizes, opening a URI), alerts, and
// the Android-only start-up members of the packages. The app's pages are kept as Forms objects and
// shown on the text screen (Screen.cs) instead of being rendered.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices();
            Device.Info = new Platform.Android.AndroidDeviceInfo();
            // Always Phone here; Forms on Android picks Tablet when the smallest screen width is
            // 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
            // Alerts are only queued for the text screen; Forms on Android shows them in an
            // AlertDialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(activity, Page.AlertSignalName, (page, args) => Platform.Android.MainLoop.Alerts.Add(args));
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
            // As on Android, a new main page starts a new navigation: the modal pages go.
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    while (application.MainPage.Navigation.ModalStack.Count > 0)
                        application.MainPage.Navigation.PopModalAsync(false);
            };
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }

    /// <summary>
    /// The app's main thread: a queue of work that one thread runs, which counts the async void
    /// handlers still running so the screen can tell when the app is idle.
    /// </summary>
    public class MainLoop : SynchronizationContext
    {
        static readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        static int running;
        public static int MainThreadId;
        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        public static readonly List<Uri> OpenedUris = new List<Uri>();
        public static readonly List<string> Errors = new List<string>();

        public static int Running => Volatile.Read(ref running);

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == MainThreadId)
                d(state);
            else
                using (var done = new ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
        }

        public override void OperationStarted() => Interlocked.Increment(ref running);
        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public static bool RunOne(int timeoutMs)
        {
            if (!queue.TryTake(out var work, timeoutMs))
                return false;
            try
            {
                work.Item1(work.Item2);
            }
            catch (Exception e)
            {
                // The error is recorded and the loop goes on; on Android an unhandled exception on
                // the main thread ends the app.
                Errors.Add(e.GetType().Name + ": " + e.Message);
            }
            return true;
        }
    }

    public class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != MainLoop.MainThreadId;
        /// <summary>
        /// Always Light; Android reports the system's dark or light mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => SynchronizationContext.Current.Post(_ => action(), null);
        public Ticker CreateTicker() => new AndroidTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Caption: return 12;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle:
                case NamedSize.Body: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// A fixed height of 40 and the width constraint (100 when unbounded); Android measures the
        /// native view instead.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(double.IsInfinity(widthConstraint) ? 100 : widthConstraint, 40));

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws; Forms on Android returns the app's isolated storage here.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        // Android hands the URI to the app that opens it; the screen shows it.
        public void OpenUriAction(Uri uri) => MainLoop.OpenedUris.Add(uri);

        public void QuitApplication() => global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var context = SynchronizationContext.Current;
            Timer timer = null;
            timer = new Timer(_ => context.Post(__ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null), null, interval, Timeout.InfiniteTimeSpan);
        }
    }

    class AndroidTicker : Ticker
    {
        Timer timer;
        readonly SynchronizationContext context = SynchronizationContext.Current;

        protected override void EnableTimer() =>
            timer = new Timer(_ => context.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    public class AndroidDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed screen; Android reads the real display's size and density.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty; Forms on Android fills it with the device styles behind Device.Styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context context, Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing; Xamarin.Essentials completes the pending permission requests here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace XF.Material.Forms
{
    // The Android start-up call of XF.Material; the shared Material.Init(Application) is in the
    // package's stand-in.
    public static class Material
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context context, Bundle bundle) => IsInitialized = true;
    }
}
