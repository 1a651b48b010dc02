/*
 * A status and the UserDetails from registering, both created at construction.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class RegisterResponse
    {
        public RCResponse status { get; set; }
        public UserDetails details { get; set; }
        public RegisterResponse()
        {
            status = new RCResponse();
            details = new UserDetails();
        }
    }
}
