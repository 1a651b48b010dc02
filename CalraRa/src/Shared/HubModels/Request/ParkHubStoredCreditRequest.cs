/*
 * Stored-credit parking request bundling event-completion info, a user reference, a decimal price,
 * a zone, a merchant and a duration in minutes.
 */
using CalraRa.HubModels.Request;

namespace CalraRa.Shared.HubModels.Request
{
    public class ParkHubStoredCreditRequest 
    { 
        public ParkHubStoredCreditRequest()
        {
            // HubParkEventCompleteRequest comes from CalraRa.HubModels.Request, not from this
            // file's namespace.
            hubParkingInfo = new HubParkEventCompleteRequest();
            userReference = "";
            hubPrice = 0M;
            // hubZone brings its own nested merchant, separate from hubMerchant; both start as
            // default, empty objects.
            hubZone = new HubZone();
            hubMerchant = new HubMerchant();
            durationMinutes = 0;
        }

        public HubParkEventCompleteRequest hubParkingInfo { get; set; }
        public string userReference { get; set; }
        public decimal hubPrice { get; set; }
        public HubZone hubZone { get; set; }
        public HubMerchant hubMerchant { get; set; }
        public int durationMinutes { get; set; }

    }
}
