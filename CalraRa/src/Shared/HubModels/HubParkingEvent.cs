/*
 * Parking event holding a zone, a vrn, a double price, two reference strings and a start/end
 * window.
 */
using System;

namespace CalraRa.Shared.HubModels
{
    public class HubParkingEvent
    {
        public HubParkingEvent()
        {
            zone = new HubZone();
            price = 0.00;
            vrn = "";
            externalEventReference = "";
            // Unset times hold this fixed parsed value rather than DateTime.MinValue, so any check
            // for an unset time must compare against it.
            parkingStart = DateTime.Parse("1900-01-01");
            parkingEnd = DateTime.Parse("1900-01-01");
            parkedReference = "";
        }

        public HubZone zone { get; set; }
        public double price { get; set; }
        public string vrn { get; set; }
        public string externalEventReference { get; set; }
        public DateTime parkingStart { get; set; }
        public DateTime parkingEnd { get; set; }
        public string parkedReference { get; set; }
    }
}
