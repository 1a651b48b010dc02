/*
 * Parking payment details plus the ID of a stored card to charge, which starts at 0.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
	public class ParkUserStoredCardRequest
	{
        public int storedCardID { get; set; }
        public ParkingPaymentDetails details { get; set; }

        public ParkUserStoredCardRequest()
        {
            storedCardID = 0;
            details = new ParkingPaymentDetails();
        }
    }
}
