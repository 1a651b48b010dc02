using Xamarin.Forms.Maps;

namespace CalraRa.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// Text that does not parse gives Position(0, 0), which callers skip.
        /// </summary>
        public static Position ValidateLatLng(string lat, string lng)
        {
            if (!double.TryParse(lat, out double latitude) || !double.TryParse(lng, out double longitude))
                return new Position();

            return new Position(latitude, longitude);
        }
    }
}
