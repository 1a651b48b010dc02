/*
 * Service reply pairing an RCResponse status with a list of HubTimeUnit entries; both are created
 * up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubTimeUnitListResponse
    {
        public HubTimeUnitListResponse()
        {
            status = new RCResponse();
            timeUnits = new List<HubTimeUnit>();
        }

        public RCResponse status { get; set; }
        public List<HubTimeUnit> timeUnits { get; set; }
    }
}
