/*
 * Pairs a status object with a payment redirect URI string that starts empty.
 */
namespace CalraRa.ResponseModels
{
    public class StoreNewCardResponse
    {
        public RCResponse status { get; set; }
        public string paymentHandlingRedirectURI { get; set; }

        public StoreNewCardResponse()
        {
            status = new RCResponse();
            paymentHandlingRedirectURI = "";
        }
    }
}
