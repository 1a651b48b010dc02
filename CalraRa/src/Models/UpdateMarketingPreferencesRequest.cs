/*
 * Request to change a user's marketing consent; the flag defaults to false.
 */
namespace CalraRa.Models
{
    public class UpdateMarketingPreferencesRequest
    {
        public string userReference { get; set; }
        public bool acceptsMarketing { get; set; }

        public UpdateMarketingPreferencesRequest()
        {
            userReference = "";
            acceptsMarketing = false;
        }
    }
}
