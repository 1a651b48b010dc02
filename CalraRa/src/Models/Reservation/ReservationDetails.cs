/*
 * Bundles an agent ID, two consent flags, a confirmed reservation ID and a delivery address. The
 * parameterless constructor gives every member an empty, false or zero value, while the other
 * constructor stores its arguments as given, null included.
 */
namespace CalraRa.Models.Reservation
{
    /// <summary>
    /// Reservation options sent with a payment.
    /// </summary>
    public class ReservationDetails
    {
        public string agentID { get; set; }
        public bool acceptsAreaTermsAndConditions { get; set; }
        public bool acceptsMarketing { get; set; }
        /// <summary>
        /// Uses long, matching confirmedReservationID in ConfirmSelectionResponse; zero means none
        /// is set yet.
        /// </summary>
        public long confirmedReservationID { get; set; }
        public ContactDetails deliveryAddress { get; set; }

        public ReservationDetails()
        {
            agentID = "";
            acceptsAreaTermsAndConditions = false;
            acceptsMarketing = false;
            confirmedReservationID = 0;
            // Creates a fresh ContactDetails so deliveryAddress is not null on a default instance,
            // unlike when the other constructor is passed null.
            deliveryAddress = new ContactDetails();
        }

        public ReservationDetails(string _agentID, bool _acceptsAreaTermsAndConditions, bool _acceptsMarketing, long _confirmedReservationID, ContactDetails _deliveryAddress)
        {
            agentID = _agentID;
            acceptsAreaTermsAndConditions = _acceptsAreaTermsAndConditions;
            acceptsMarketing = _acceptsMarketing;
            confirmedReservationID = _confirmedReservationID;
            deliveryAddress = _deliveryAddress;
        }
    }
}
