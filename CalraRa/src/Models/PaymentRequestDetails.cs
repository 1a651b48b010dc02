/*
 * An amount with the return URIs for a payment; the parameterless constructor leaves returnURIs
 * null and amount at zero.
 */
namespace CalraRa.Models
{
    public class PaymentRequestDetails
    {
        public decimal amount { get; set; }
        public ReturnURI returnURIs { get; set; }

        public PaymentRequestDetails() { }

        public PaymentRequestDetails(decimal amount, ReturnURI returnURIs)
        {
            this.amount = amount;
            this.returnURIs = returnURIs;
        }
    }
}
