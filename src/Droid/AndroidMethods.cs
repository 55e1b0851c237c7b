using Android.OS;

[assembly: Xamarin.Forms.Dependency(typeof(BrabeTia.Droid.AndroidMethods))]
namespace BrabeTia.Droid
{
    /// <summary>
    /// Android's side of IAndroidMethods: closing the app ends its process.
    /// </summary>
    public class AndroidMethods : IAndroidMethods
    {
        public void CloseApp()
        {
            Process.KillProcess(Process.MyPid());
        }
    }
}
