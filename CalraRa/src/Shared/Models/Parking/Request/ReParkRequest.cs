/*
 * Carries only a user reference; the empty constructor leaves it null.
 */
namespace CalraRa.Shared.Models.Parking.Request
{
	public class ReParkRequest
	{
		public ReParkRequest()
		{

		}

		public string userReference { get; set; }
	}
}
