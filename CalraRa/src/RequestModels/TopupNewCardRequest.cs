/*
 * A top-up by new card: a user reference, the payment request details and return URIs, each
 * created so none of the three starts null.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
    public class TopupNewCardRequest
    {
        public string userReference { get; set; }
        public PaymentRequestDetails paymentRequestDetails { get; set; }
        public ReturnURI returnURIs { get; set; }

        public TopupNewCardRequest()
        {
            userReference = "";
            paymentRequestDetails = new PaymentRequestDetails();
            returnURIs = new ReturnURI();
        }
    }
}
