/*
 * Carries a login name, a password and a management token; all three start as empty strings.
 */
namespace CalraRa.Models
{
    public class LoginRequest
    {
        public string loginPass { get; set; }
        public string loginName { get; set; }
        public string managementToken { get; set; }

        public LoginRequest()
        {
            loginName = "";
            loginPass = "";
            managementToken = "";
        }
    }
}
