/*
 * Details of a parking session: the user reference, merchant and zone names, the expiry time as a
 * string, and IDs; merchantID starts at -1 while zoneID starts at 0.
 */
namespace CalraRa.Models
{
    public class ParkedDetails
    {
        public string userReference { get; set; }
        public string merchantName { get; set; }
        public string zoneName { get; set; }
        public string expiryTime { get; set; }
        public int merchantID { get; set; }
        public int zoneID { get; set; }

        public ParkedDetails()
        {
            userReference = "";
            merchantName = "";
            zoneName = "";
            expiryTime = "";
            merchantID = -1;

            zoneID = 0;
        }

    }
}
