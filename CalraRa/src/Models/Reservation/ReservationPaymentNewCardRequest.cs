/*
 * Groups a user reference, a vrn, the reservation options and the return URIs for a new-card
 * payment. The parameterless constructor sets both strings to empty and builds a default
 * ReservationDetails and ReturnURI, while the other constructor keeps each argument as passed,
 * null included.
 */
namespace CalraRa.Models.Reservation
{
    /// <summary>
    /// Reservation payment with a new card; it carries return URIs for the payment handling
    /// redirect.
    /// </summary>
    public class ReservationPaymentNewCardRequest
    {
        public string userReference { get; set; }
        public string vrn { get; set; }
        public ReservationDetails reservationDetails { get; set; }
        public ReturnURI returnURIs { get; set; }

        public ReservationPaymentNewCardRequest()
        {
            userReference = "";
            vrn = "";
            reservationDetails = new ReservationDetails();
            returnURIs = new ReturnURI();
        }

        public ReservationPaymentNewCardRequest(string _userReference, string _vrn, ReservationDetails _reservationDetails, ReturnURI _returnURIs)
        {
            userReference = _userReference;
            vrn = _vrn;
            reservationDetails = _reservationDetails;
            returnURIs = _returnURIs;
        }
    }
}
