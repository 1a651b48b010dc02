/*
 * Login result: a status, user details and a management token response, each created at
 * construction, with the status starting at rc -1 and success false.
 */
using CalraRa.Models;
using CalraRa.Models.AccessTokens;

namespace CalraRa.ResponseModels
{
    public class LoginResponse
    {
        public RCResponse status { get; set; }
        public UserDetails details { get; set; }
        public ManagementUserTokenResponse tokenResponse { get; set; }
        public LoginResponse()
        {
            status = new RCResponse();
            details = new UserDetails();
            tokenResponse = new ManagementUserTokenResponse();
        }
    }
}
