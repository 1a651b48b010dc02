/*
 * Request to pay for a reservation with a stored card, naming the user reference, a vrn, the
 * stored card ID and the reservation details.
 */
namespace CalraRa.Models.Reservation
{
    public class ReservationPaymentStoredCardRequest
    {
        public string userReference { get; set; }
        public string vrn { get; set; }
        public int storedCardID { get; set; }
        public ReservationDetails reservationDetails { get; set; }

        public ReservationPaymentStoredCardRequest()
        {
            userReference = "";
            vrn = "";
            storedCardID = 0;
            // The parameterless form sets the card ID to 0 and builds empty ReservationDetails, so
            // no field is null.
            reservationDetails = new ReservationDetails();
        }

        /// <summary>
        /// Stores the given values directly, with no validation and no copying of the
        /// ReservationDetails object.
        /// </summary>
        public ReservationPaymentStoredCardRequest(string _userReference, string _vrn, int _storedCardID, ReservationDetails _reservationDetails)
        {
            userReference = _userReference;
            vrn = _vrn;
            storedCardID = _storedCardID;
            reservationDetails = _reservationDetails;
        }
    }
}
