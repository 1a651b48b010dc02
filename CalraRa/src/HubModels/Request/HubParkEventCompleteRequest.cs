/*
 * Request carrying a vrn and two reference strings; the constructor sets all three to empty
 * strings, so a new instance holds no nulls.
 */
namespace CalraRa.HubModels.Request
{
    public class HubParkEventCompleteRequest
    {
        public string vrn { get; set; }
        public string eventPriceReference { get; set; }
        public string externalEventReference { get; set; }

        public HubParkEventCompleteRequest()
        {
            vrn = "";
            eventPriceReference = "";
            externalEventReference = "";
        }
    }
}
