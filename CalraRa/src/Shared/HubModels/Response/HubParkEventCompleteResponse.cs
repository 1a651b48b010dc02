/*
 * Service reply pairing an RCResponse status with one HubParkingEvent; both are created up front,
 * so neither starts null.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubParkEventCompleteResponse
    {
        public HubParkEventCompleteResponse()
        {
            status = new RCResponse();
            response = new HubParkingEvent();
        }

        public RCResponse status { get; set; }
        public HubParkingEvent response { get; set; }
    }
}
