/*
 * A top-up of a decimal amount from a stored card for a user; the second constructor takes the
 * user reference, card ID and amount in that order.
 */
namespace CalraRa.RequestModels
{
    public class TopupStoredCardRequest
    {
        public string userReference { get; set; }
        public int storedCardID { get; set; }
        public decimal amount { get; set; }

        public TopupStoredCardRequest()
        {
            userReference = "";
            storedCardID = 0;
            amount = 0;
        }

        public TopupStoredCardRequest(string userRef, int cardID, decimal amount)
        {
            userReference = userRef;
            storedCardID = cardID;
            this.amount = amount;
        }
    }
}
