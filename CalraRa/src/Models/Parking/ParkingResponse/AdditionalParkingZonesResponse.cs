/*
 * Response holding a status and a list of AdditionalZone markers; the list starts empty, not null,
 * so callers can loop over it at once.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Parking.ParkingResponse
{
    public class AdditionalParkingZonesResponse
    {
        public RCResponse status { get; set; }
        public List<AdditionalZone> markers { get; set; }

        public AdditionalParkingZonesResponse()
        {
            status = new RCResponse();
            markers = new List<AdditionalZone>();
        }
    }
}
