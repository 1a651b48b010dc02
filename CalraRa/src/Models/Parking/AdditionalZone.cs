/*
 * Links a markerID to a Zone and a Location; the constructor creates fresh nested objects, so
 * neither starts as null.
 */
namespace CalraRa.Models.Parking
{
    public class AdditionalZone
    {
        public int markerID { get; set; }
        public Zone zone { get; set; }
        public Location location { get; set; }

        public AdditionalZone()
        {
            markerID = 0;
            zone = new Zone();
            location = new Location();
        }
    }
}
