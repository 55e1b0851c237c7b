// Stand-in for the Xamarin.Forms.Maps package, which NuGet does not serve here: a map view that
// keeps its pins and the region it was moved to; nothing is drawn.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.Maps
{
    public enum MapType { Street, Satellite, Hybrid }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters) => Meters = meters;

        public double Meters { get; }
        public double Kilometers => Meters / 1000.0;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000.0);
    }

    public class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        // One degree of latitude is about 111.32 km; a degree of longitude shrinks with the latitude.
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double lat = 2 * radius.Kilometers / 111.32;
            double lon = 2 * radius.Kilometers / (111.32 * Math.Cos(center.Latitude * Math.PI / 180.0));
            return new MapSpan(center, lat, lon);
        }
    }

    public class Pin : Element
    {
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), default(string));

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty HasZoomEnabledProperty =
            BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty HasScrollEnabledProperty =
            BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), default(DataTemplate));

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public bool HasZoomEnabled
        {
            get => (bool)GetValue(HasZoomEnabledProperty);
            set => SetValue(HasZoomEnabledProperty, value);
        }

        public bool HasScrollEnabled
        {
            get => (bool)GetValue(HasScrollEnabledProperty);
            set => SetValue(HasScrollEnabledProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// VisibleRegion takes the span at once here. In Xamarin.Forms.Maps the call only asks the
        /// platform map to move, and VisibleRegion changes when the map reports the region it
        /// shows.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
    }
}
