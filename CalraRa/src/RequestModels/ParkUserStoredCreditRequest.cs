/*
 * Holds the same four fields as ParkingPaymentDetails, flat rather than nested, with the same
 * defaults: empty, 0, 0 and false.
 */
namespace CalraRa.RequestModels
{
    public class ParkUserStoredCreditRequest
    {
        public string userReference { get; set; }
        public int zoneID { get; set; }
        public int duration { get; set; }
        public bool requestSMS { get; set; }

        public ParkUserStoredCreditRequest()
        {
            userReference = "";
            zoneID = 0;
            duration = 0;
            requestSMS = false;
        }
    }
}
