/*
 * Zone type ID and name, defaulting to 0 and an empty string.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubZoneType
    {
        public HubZoneType()
        {
            zoneTypeID = 0;
            zoneType = "";
        }

        public int zoneTypeID { get; set; }
        public string zoneType { get; set; }
    }
}
