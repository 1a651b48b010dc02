/*
 * Carries a user reference and a marketing opt-in flag; a new instance has an empty reference and
 * the flag off.
 */
namespace CalraRa.Models.User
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
