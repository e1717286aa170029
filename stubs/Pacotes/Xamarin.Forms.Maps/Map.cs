// Stand-in for Xamarin.Forms.Maps, which no registry serves: only the members the app calls.
// The map is a view that holds its region and pins and draws nothing.
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        /// <summary>
        /// Keeps both values as given, unlike Xamarin.Forms.Maps, which clamps latitude to -90..90
        /// and longitude to -180..180.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public double Kilometers { get; private set; }

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance { Kilometers = kilometers };
        }
    }

    public class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }

    public enum PinType
    {
        Place
    }

    public class Pin
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public class Map : View
    {
        public Map(MapSpan region)
        {
            VisibleRegion = region;
        }

        public MapSpan VisibleRegion { get; }
        public bool IsShowingUser { get; set; }
        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
    }
}
