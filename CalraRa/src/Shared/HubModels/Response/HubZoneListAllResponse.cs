/*
 * Service reply pairing an RCResponse status with a list of HubZone entries; both are non-null
 * after construction.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubZoneListAllResponse
    {
        public HubZoneListAllResponse()
        {
            status = new RCResponse();
            zones = new List<HubZone>();
        }

        public RCResponse status { get; set; }
        public List<HubZone> zones { get; set; }
    }
}
