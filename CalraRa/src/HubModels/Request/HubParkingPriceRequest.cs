/*
 * Price request made of a zone ID and a decimal duration, both zero until the caller sets them.
 */
namespace CalraRa.HubModels.Request
{
    public class HubParkingPriceRequest
    {
        public int zoneID { get; set; }
        public decimal duration { get; set; }

        public HubParkingPriceRequest()
        {
            zoneID = 0;
            duration = 0;
        }
    }
}
