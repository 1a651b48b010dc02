/*
 * Service reply pairing an RCResponse status with a list of HubZoneType entries; both are created
 * up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubZoneTypeListResponse
    {
        public HubZoneTypeListResponse()
        {
            status = new RCResponse();
            zoneTypes = new List<HubZoneType>();
        }

        public RCResponse status { get; set; }
        public List<HubZoneType> zoneTypes { get; set; }
    }
}
