/*
 * Orders toll tags paid with a stored card, chosen by storedCardID; the terms flag starts false
 * and the order starts as an empty TollTagOrderRequest.
 */
namespace CalraRa.RequestModels
{
    public class OrderTollTagPayStoredCard
    {
        public bool agreeToTermsAndConditions { get; set; }
        public int storedCardID { get; set; }
        public string userReference { get; set; }
        public TollTagOrderRequest order { get; set; }
        public OrderTollTagPayStoredCard()
        {
            agreeToTermsAndConditions = false;
            storedCardID = 0;
            userReference = "";
            order = new TollTagOrderRequest();

        }
    }
}
