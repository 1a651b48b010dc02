/*
 * Identifies a stored card to remove for a user, starting with an empty reference and card id
 * zero.
 */
namespace CalraRa.Shared.Models.Payment.Request
{
    public class RemoveCardRequest
    {
        public string userReference { get; set; }

        public int storedCardID { get; set; }

        public RemoveCardRequest()
        {
            userReference = "";
            storedCardID = 0;
        }
    }
}
