/*
 * Country record with a numeric ID and long and short names, defaulting to 0 and empty strings.
 */
namespace CalraRa.Models
{
    public class Country
    {
        public int countryID { get; set; }
        public string longName { get; set; }
        public string shortName { get; set; }

        public Country()
        {
            countryID = 0;
            longName = "";
            shortName = "";
        }
    }
}
