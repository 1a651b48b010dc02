/*
 * Orders toll tags paid with a new card: the user, a terms flag that starts false, the order, and
 * return URIs that carry the ReturnURI fail and cancel defaults.
 */
using CalraRa.Models;

namespace CalraRa.RequestModels
{
    public class OrderTollTagPayNewCardRequest
    {
        public string userReference { get; set; }
        public bool agreeToTermsAndConditions { get; set; }
        public TollTagOrderRequest order { get; set; }
        public ReturnURI returnURIs { get; set; }

        public OrderTollTagPayNewCardRequest()
        {
            userReference = "";
            agreeToTermsAndConditions = false;
            order = new TollTagOrderRequest();
            returnURIs = new ReturnURI();
        }

    }
}
