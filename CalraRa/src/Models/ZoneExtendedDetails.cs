/*
 * Full zone record: the hub zone and the local zone, payment options, SMS reminder cost, location,
 * availability and stay limits.
 */
using Newtonsoft.Json;
using CalraRa.Shared.HubModels;

namespace CalraRa.Models
{
    public class ZoneExtendedDetails
	{
        public HubZone hubZone { get; set; }
        public Zone zone { get; set; }
        public ZonePaymentOptions paymentOptions { get; set; }
        public bool smsReminderAvailable { get; set; }
        public double smsCost { get; set; }
        public double currencyID { get; set; }
        public Location location { get; set; }
        public Availability availability { get; set; }
        public string minStay { get; set; }
        public string maxStay { get; set; }
        /// <summary>
        /// JsonIgnore keeps distanceInKms out of Json.NET serialization, so it is filled only by
        /// code, never from JSON.
        /// </summary>
        [JsonIgnore]
        public double distanceInKms { get; set; }

        /// <summary>
        /// Every nested object is created here, so a new instance has no null members; note that
        /// currencyID is a double here.
        /// </summary>
        public ZoneExtendedDetails()
        {
            hubZone = new HubZone();
            zone = new Zone();
            paymentOptions = new ZonePaymentOptions();
            smsReminderAvailable = false;
            smsCost = 0;
            currencyID = 0;
            location = new Location();
            availability = new Availability();
            minStay = "";
            maxStay = "";
            distanceInKms = 0;
        }
    }
}
