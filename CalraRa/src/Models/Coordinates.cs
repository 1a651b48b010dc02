/*
 * Latitude and longitude kept as strings; the second constructor takes latitude first, then
 * longitude.
 */
namespace CalraRa.Models
{
    public class Coordinates
    {
        public string latitude { get; set; }
        public string longitude { get; set; }
        public Coordinates()
        {
            latitude = "";
            longitude = "";
        }

        public Coordinates(string _lat, string _long)
        {
            latitude = _lat;
            longitude = _long;
        }
    }
}
