/*
 * Record of one inactive day, with its ID and day text defaulting to zero and an empty string.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubInactiveDay
    {
        public HubInactiveDay()
        {
            dayID = 0;
            day = "";
        }

        public int dayID { get; set; }
        public string day { get; set; }
    }
}
