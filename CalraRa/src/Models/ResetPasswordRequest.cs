/*
 * An email address and a return URI for a password reset.
 */
namespace CalraRa.Models
{
    public class ResetPasswordRequest
	{
        public string email { get; set; }
        public string returnURI { get; set; }

        public ResetPasswordRequest()
        {
            email = "";
            returnURI = "";
        }
    }
}
