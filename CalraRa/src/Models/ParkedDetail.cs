/*
 * Holds the details of one parked session, namely user, merchant, zone and expiry time, with
 * strings starting empty and the merchant id starting at -1.
 */
namespace CalraRa.Models
{
    public class ParkedDetail
    {
        public string userReference { get; set; }

        public string merchantName { get; set; }

        public string zoneName { get; set; }

        /// <summary>
        /// Expiry is kept as a string, not parsed into a date.
        /// </summary>
        public string expiryTime { get; set; }

        public int merchantID { get; set; }
        
        public int zoneID { get; set; }

        public ParkedDetail()
        {
            userReference = "";
            merchantName = "";
            zoneName = "";
            expiryTime = "";
            merchantID = -1;
            zoneName = "";
        }
    }
}
