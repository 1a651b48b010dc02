/*
 * A status and a list of ZoneExtendedDetails, the same element type used by the extended zones
 * response.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class ParkingZonesResponse
    {
        public RCResponse status { get; set; }
        public List<ZoneExtendedDetails> zones { get; set; }

        public ParkingZonesResponse()
        {
            status = new RCResponse();
            zones = new List<ZoneExtendedDetails>();
        }
    }
}
