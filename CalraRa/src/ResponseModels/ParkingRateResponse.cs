/*
 * A status and one ParkingRate; the rate starts at zero and the status starts unsuccessful.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class ParkingRateResponse
    {
        public RCResponse status { get; set; }
        public ParkingRate rate { get; set; }

        public ParkingRateResponse()
        {
            status = new RCResponse();
            rate = new ParkingRate();
        }
    }
}
