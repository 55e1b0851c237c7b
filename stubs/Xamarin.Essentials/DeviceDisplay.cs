// Stand-in for the display of the Android build of Xamarin.Essentials: the pages that size their
// lists from it (ATM locations, support tickets, request lists) read a common phone's screen.
using System;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public enum DisplayOrientation { Unknown, Portrait, Landscape }

    public enum DisplayRotation { Unknown, Rotation0, Rotation90, Rotation180, Rotation270 }

    public readonly struct DisplayInfo : IEquatable<DisplayInfo>
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }

        public bool Equals(DisplayInfo other) =>
            Width == other.Width && Height == other.Height && Density == other.Density && Orientation == other.Orientation && Rotation == other.Rotation;

        public override bool Equals(object obj) => obj is DisplayInfo d && Equals(d);

        public override int GetHashCode() => (Width, Height, Density, Orientation, Rotation).GetHashCode();
    }
}
