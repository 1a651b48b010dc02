/*
 * What a parking payment asks for: a user reference, a zone ID, a duration as an int, and whether
 * an SMS is wanted.
 */
namespace CalraRa.Models
{
    public class ParkingPaymentDetails
    {
        public string userReference { get; set; }
        public int zoneID { get; set; }
        public int duration { get; set; }
        public bool requestSMS { get; set; }

        public ParkingPaymentDetails()
        {
            userReference = "";
            zoneID = 0;
            duration = 0;
            requestSMS = false;
        }
    }
}
