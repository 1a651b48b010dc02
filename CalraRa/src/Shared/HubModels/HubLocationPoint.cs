/*
 * An indexed latitude/longitude pair held in HubZone.locationPointList; every field starts at
 * zero.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubLocationPoint
    {
        public HubLocationPoint()
        {
            index = 0;
            latitude = 0.00;
            longitude = 0.00;
        }

        public int index { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
