/*
 * Pairs a user reference with a stored card ID, defaulting to empty and zero.
 */
namespace CalraRa.Shared.Models.Payment
{
	public class RemoveCardRequest
	{
		public RemoveCardRequest()
		{
			userReference = "";
			storedCardID = 0;
		}

		public string userReference { get; set; }
		public int storedCardID { get; set; }
	}
}
