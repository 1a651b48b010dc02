/*
 * A status and the ParkedDetails of one session, whose merchantID starts at -1.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class ParkingPaymentResponse
	{
        public RCResponse status { get; set; }
        public ParkedDetails parked { get; set; }

        public ParkingPaymentResponse()
        {
            status = new RCResponse();
            parked = new ParkedDetails();
        }
    }
}
