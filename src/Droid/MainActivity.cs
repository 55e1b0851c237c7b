/*
 * Starts the Xamarin.Forms app on Android: OnCreate sets the tab and toolbar layouts, initializes
 * Forms, the popup and material libraries, then loads App. The activity stores itself in a static
 * field for other code, handles view intents for two custom scheme and host pairs, and forwards
 * runtime permission results to Xamarin.Essentials and ZXing.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace BrabeTia.Droid
{
    /// <summary>
    /// The first intent filter is browsable, so its scheme and host can also open the activity from
    /// a browser link; the second only accepts default-category intents.
    /// </summary>
    [Activity(Label = "Sample Finance", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },Categories =new[] { Android.Content.Intent.CategoryDefault,Android.Content.Intent.CategoryBrowsable},DataScheme ="evranor",DataHost ="app.example")]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault }, DataScheme = "BrabeTia", DataHost = "evranor")]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity instance = null;
        public static MainActivity Instance
        {
            get
            {
                if (instance == null)
                    instance = new MainActivity();
                return instance;
            }
        }
        protected override void OnCreate(Bundle bundle)
        {
            // These must be set before base.OnCreate, which inflates the tab and toolbar layouts.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            // Publishes the running activity through the static field read by Instance.
            instance = this;
            SetTheme(Resource.Style.MainTheme);
            Window.RequestFeature(WindowFeatures.Action|WindowFeatures.Menu);
            // Forms.Init must precede the plugin inits and LoadApplication, since they rely on the
            // Forms context.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            XF.Material.Forms.Material.Init(this, bundle);
            LoadApplication(new App());
             Window.AddFlags(WindowManagerFlags.TranslucentNavigation);
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Each library completes its own pending permission requests from these results.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            global::ZXing.Net.Mobile.Forms.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }
    }
}
