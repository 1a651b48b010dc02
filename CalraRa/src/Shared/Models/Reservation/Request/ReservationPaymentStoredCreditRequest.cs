/*
 * Stored-credit reservation payment request with a user reference, a vrn and ReservationDetails
 * from CalraRa.Models.Reservation; all three are non-null after construction.
 */
using CalraRa.Models.Reservation;

namespace CalraRa.Shared.Models.Reservation.Request
{
    public class ReservationPaymentStoredCreditRequest
    {
        public ReservationPaymentStoredCreditRequest()
        {
            userReference = "";
            vrn = "";
            reservationDetails = new ReservationDetails();
        }

        public string userReference { get; set; }
        public string vrn { get; set; }
        public ReservationDetails reservationDetails { get; set; }
    }
}
