/*
 * Pairs a call status with one map marker's id, zone and location; the constructor creates every
 * object member so a new instance has no nulls.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels.Parking
{
    public class ZoneMapPinsResponse
    {
        public RCResponse status { get; set; }

        public int markerID { get; set; }

        public Zone zone { get; set; }

        public Location location { get; set; }

        public ZoneMapPinsResponse()
        {
            status = new RCResponse();
            // Marker id starts at zero.
            markerID = 0;
            zone = new Zone();
            location = new Location();
        }
    }
}
