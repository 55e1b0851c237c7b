// Stand-in for the Android build of the Xamarin.Essentials package: the served netstandard build
// only throws for what the app calls. The installed app's version is the versionName of the
// Android manifest that is copied beside the program.
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static string CurrentVersion =>
            (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute(android + "versionName");
    }
}
