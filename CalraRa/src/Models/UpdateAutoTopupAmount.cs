/*
 * Request to set a user's automatic top-up amount; the amount defaults to zero.
 */
namespace CalraRa.Models
{
    public class UpdateAutoTopupAmount
    {
        public string userReference { get; set; }
        public decimal amount { get; set; }

        public UpdateAutoTopupAmount()
        {
            userReference = "";
            amount = 0;
        }
    }
}
