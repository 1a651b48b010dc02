/*
 * Describes one extra service on offer, with its price, type ID and terms text; the constructor
 * sets every string to empty and every number or flag to zero or false, so none start null.
 */
namespace CalraRa.Models
{
    public class AncillaryService
    {
        public int serviceID { get; set; }
        public string serviceName { get; set; }
        public decimal servicePrice { get; set; }
        public string serviceDescription { get; set; }
        public int serviceTypeID { get; set; }
        public bool mustAcceptTermsAndConditions { get; set; }
        public string serviceTermsAndConditions { get; set; }
        public AncillaryService()
        {
            serviceID = 0;
            serviceName = "";
            servicePrice = 0;
            serviceDescription = "";
            serviceTypeID = 0;
            mustAcceptTermsAndConditions = false;
            serviceTermsAndConditions = "";
        }
    }
}
