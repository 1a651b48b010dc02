/*
 * Result of starting a new-card reservation payment: a status, a redirect URI string and the order
 * total as a decimal.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Reservation
{
    public class ReservationPaymentNewCardResponse
    {
        public RCResponse status { get; set; }
        public string paymentHandlingRedirectURI { get; set; }
        public decimal orderTotalCost { get; set; }

        public ReservationPaymentNewCardResponse()
        {
            status = new RCResponse();
            paymentHandlingRedirectURI = "";
            orderTotalCost = 0.00m;
        }
    }
}
