/*
 * Service reply pairing an RCResponse status with a list of HubZoneDetail entries; both are
 * created up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubZoneDetailResponse
    {
        public HubZoneDetailResponse()
        {
            status = new RCResponse();
            zoneDetails = new List<HubZoneDetail>();
        }

        public RCResponse status { get; set; }
        public List<HubZoneDetail> zoneDetails { get; set; }
    }
}
