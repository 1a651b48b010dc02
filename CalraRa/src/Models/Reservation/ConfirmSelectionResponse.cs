/*
 * Confirmation result holding a status, a long reservation ID and a total price.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Reservation
{
    public class ConfirmSelectionResponse
    {
        public RCResponse status { get; set; }
        public long confirmedReservationID { get; set; }
        /// <summary>
        /// The price is a double here, while ReservationPaymentNewCardResponse keeps its total as a
        /// decimal.
        /// </summary>
        public double totalPrice { get; set; }

        public ConfirmSelectionResponse()
        {
            status = new RCResponse();
            confirmedReservationID = 0;
            totalPrice = 0;
        }
    }
}
