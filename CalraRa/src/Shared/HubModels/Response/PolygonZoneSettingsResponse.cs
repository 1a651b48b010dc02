/*
 * Service reply pairing an RCResponse status with one PolygonZone; both are non-null after
 * construction.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class PolygonZoneSettingsResponse
    {
        public PolygonZoneSettingsResponse()
        {
            status = new RCResponse();
            polygonZone = new PolygonZone();
        }

        public RCResponse status { get; set; }
        public PolygonZone polygonZone { get; set; }
    }
}
