/*
 * Merchant ID and name, defaulting to 0 and empty; HubZone and HubTransaction each hold one.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubMerchant
    {
        public HubMerchant()
        {
            merchantID = 0;
            merchantName = "";
        }

        public int merchantID { get; set; }
        public string merchantName { get; set; }
    }
}
