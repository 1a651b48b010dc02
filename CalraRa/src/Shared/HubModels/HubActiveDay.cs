/*
 * Record of one active day, with its ID and day text defaulting to 0 and an empty string.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubActiveDay
    {
        public HubActiveDay()
        {
            dayID = 0;
            day = "";
        }

        public int dayID { get; set; }
        public string day { get; set; }
    }
}
