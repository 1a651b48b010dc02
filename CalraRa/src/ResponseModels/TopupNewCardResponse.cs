/*
 * A status and a redirect URI string for payment handling, which starts empty.
 */
namespace CalraRa.ResponseModels
{
    public class TopupNewCardResponse
    {
        public RCResponse status { get; set; }
        public string paymentHandlingRedirectURI { get; set; }

        public TopupNewCardResponse()
        {
            status = new RCResponse();
            paymentHandlingRedirectURI = "";
        }
    }
}
