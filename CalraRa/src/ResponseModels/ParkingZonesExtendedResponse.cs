/*
 * A status with a list of ZoneExtendedDetails, the same shape as ParkingZonesResponse; a new
 * instance has an empty list and an unsuccessful status.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class ParkingZonesExtendedResponse
    {
        public RCResponse status { get; set; }
        public List<ZoneExtendedDetails> zones { get; set; }
        public ParkingZonesExtendedResponse()
        {
            status = new RCResponse();
            zones = new List<ZoneExtendedDetails>();
        }
    }
}
