/*
 * Transaction record combining a reference, a request ID, a zone, a merchant, a vrn, a duration in
 * minutes and a decimal price with a start/end window.
 */
using System;

namespace CalraRa.Shared.HubModels
{
    public class HubTransaction
    {
        public HubTransaction()
        {
            completedHubParkingReferenceID = "";
            parkingRequestID = 0;
            zone = new HubZone();
            // zone carries its own HubZone.merchant, so a transaction holds two merchant objects
            // that nothing here keeps in sync.
            merchant = new HubMerchant();
            vrn = "";
            durationMinutes = 0;
            price = 0M;
            // The default window spans the whole DateTime range, unlike HubParkingEvent's fixed
            // parsed placeholder.
            startDate = DateTime.MinValue;
            endDate = DateTime.MaxValue;
        }

        public string completedHubParkingReferenceID { get; set; }
        public int parkingRequestID { get; set; }
        public HubZone zone { get; set; }
        public HubMerchant merchant { get; set; }
        public string vrn { get; set; }
        public int durationMinutes { get; set; }
        public decimal price { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
    }
}
