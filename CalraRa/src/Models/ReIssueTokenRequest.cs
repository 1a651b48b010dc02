/*
 * Carries a management token, a token and a reissue key, all strings that start empty.
 */
namespace CalraRa.Models
{
    public class ReIssueTokenRequest
    {
        public string managementToken { get; set; }
        public string token { get; set; }
        public string reissueKey { get; set; }

        public ReIssueTokenRequest()
        {
            managementToken = "";
            token = "";
            reissueKey = "";
        }
    }
}
