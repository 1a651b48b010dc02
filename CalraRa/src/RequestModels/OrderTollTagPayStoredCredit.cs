/*
 * Holds a terms flag, a user reference and a toll tag order, with no card ID; the flag starts
 * false and the order empty.
 */
namespace CalraRa.RequestModels
{
    public class OrderTollTagPayStoredCredit
    {
        public bool agreeToTermsAndConditions { get; set; }
        public string userReference { get; set; }
        public TollTagOrderRequest order { get; set; }
        public OrderTollTagPayStoredCredit()
        {
            agreeToTermsAndConditions = false;
            userReference = "";
            order = new TollTagOrderRequest();

        }
    }
}
