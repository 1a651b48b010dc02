// Stand-in for Xamarin.Forms.Maps: positions, spans and distances.
using System;

namespace Xamarin.Forms.Maps
{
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
        /// <summary>
        /// The miles are ignored and every distance comes out the same, unlike Xamarin.Forms.Maps,
        /// which keeps the given length.
        /// </summary>
        public static Distance FromMiles(double miles) => new Distance();
    }

    public sealed class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
        }

        public Position Center { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, 0, 0);
        }
    }
}
