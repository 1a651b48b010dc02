/*
 * Service reply pairing an RCResponse status with one HubParkingPrice; both are non-null after
 * construction.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubParkingPriceResponse
    {
        public HubParkingPriceResponse()
        {
            status = new RCResponse();
            response = new HubParkingPrice();
        }

        public RCResponse status { get; set; }
        public HubParkingPrice response { get; set; }
    }
}
