/*
 * Holds only a user reference, which starts as an empty string.
 */
namespace CalraRa.RequestModels
{
	public class TransactionStatementRequest
	{
        public string userReference { get; set; }

        public TransactionStatementRequest()
        {
            userReference = "";
        }
    }
}
