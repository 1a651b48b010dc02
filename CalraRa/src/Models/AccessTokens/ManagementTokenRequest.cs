/*
 * Holds an authID and credentials pair, each starting as an empty string rather than null.
 */
namespace CalraRa.Models.AccessTokens
{
    public class ManagementTokenRequest
    {
        public string authID { get; set; }
        public string credentials { get; set; }

        public ManagementTokenRequest()
        {
            authID = "";
            credentials = "";
        }
    }
}
