/*
 * Pairs a user reference with return URIs, created fresh so the fail and cancel defaults apply.
 */
namespace CalraRa.Models
{
    public class StoreNewCardRequest
    {
        public string userReference { get; set; }
        public ReturnURI returnURIs { get; set; }

        public StoreNewCardRequest()
        {
            userReference = "";
            returnURIs = new ReturnURI();
        }
    }
}
