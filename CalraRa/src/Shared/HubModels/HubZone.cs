/*
 * Parking zone with a merchant, an ID, a name, a type and an outline given as HubLocationPoint
 * entries. After construction, every reference member is a pre-built object, so nested fields can
 * be read without null checks.
 */
using System.Collections.Generic;

namespace CalraRa.Shared.HubModels
{
    public class HubZone
    {
        public HubZone()
        {
            merchant = new HubMerchant();
            zoneID = 0;
            zoneName = "";
            locationPointList = new List<HubLocationPoint>();
            type = new HubZoneType();
        }

        public HubMerchant merchant { get; set; }
        public int zoneID { get; set; }
        public string zoneName { get; set; }
        public List<HubLocationPoint> locationPointList { get; set; }
        public HubZoneType type { get; set; }
    }
}
