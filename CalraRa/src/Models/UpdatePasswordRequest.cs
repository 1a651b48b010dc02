/*
 * The old and new passwords plus the user reference for a password change, all starting as empty
 * strings.
 */
namespace CalraRa.Models
{
    public class UpdatePasswordRequest
    {
        public string oldPassword { get; set; }
        public string newPassword { get; set; }
        public string userReference { get; set; }

        public UpdatePasswordRequest()
		{
            oldPassword = "";
            newPassword = "";
            userReference = "";
        }

    }
}
