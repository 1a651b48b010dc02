/*
 * Pairs a user reference with a vrn string, both starting empty.
 */
namespace CalraRa.RequestModels
{
	public class UpdateRegistrationRequest
	{
        public string userReference { get; set; }
        public string vrn { get; set; }

        public UpdateRegistrationRequest()
        {
            userReference = "";
            vrn = "";
        }
    }
}
