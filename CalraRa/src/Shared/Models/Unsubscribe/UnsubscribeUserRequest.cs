/*
 * Body of an unsubscribe request; its strings start empty, and agreedTerms starts false.
 */
namespace CalraRa.Shared.Models.Unsubscribe
{
	public class UnsubscribeUserRequest
	{
		public UnsubscribeUserRequest()
		{
			userReference = "";
			email = "";
		}

		public string userReference { get; set; }
		public string email { get; set; }
		public bool agreedTerms { get; set; }
	}
}
