/*
 * Carries a user reference and a marketing opt-in flag; the empty constructor gives an empty
 * reference and opt-out.
 */
namespace CalraRa.RequestModels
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

        /// <summary>
        /// Builds a request with both values given by the caller, null reference included.
        /// </summary>
        public UpdateMarketingPreferencesRequest(string _userRef, bool _acceptsMarketing)
        {
            userReference = _userRef;
            acceptsMarketing = _acceptsMarketing;
        }
    }
}
