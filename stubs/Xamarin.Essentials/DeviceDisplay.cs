// Stand-in for the Android build's display information: the pages size their lists from the screen
// height in device-independent units (pixels / density). A phone of 1080 x 2400 px at density 3.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(2400, 3);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double height, double density)
        {
            Height = height;
            Density = density;
        }

        public double Height { get; }

        public double Density { get; }
    }
}
