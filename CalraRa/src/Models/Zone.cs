/*
 * A zone ID and name; the ID starts at -1, not 0.
 */
namespace CalraRa.Models
{
    public class Zone
    {
        public int zoneID { get; set; }
        public string zoneName { get; set; }
        public Zone()
        {
            zoneID = -1;
            zoneName = "";
        }
    }
}
