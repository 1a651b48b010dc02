/*
 * Longitude and latitude as strings, both starting empty.
 */
namespace CalraRa.Models
{
    public class Location
	{
        public string longitude { get; set; }
        public string latitude { get; set; }

        public Location()
        {
            longitude = "";
            latitude= "";
        }
    }
}
