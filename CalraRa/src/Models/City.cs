/*
 * A city with its ID and a numeric display value, all zero or empty by default.
 */
namespace CalraRa.Models
{
    public class City
    {
        public int cityID { get; set; }
        public string city { get; set; }
        public int display { get; set; }

        public City()
        {
            cityID = 0;
            city = "";
            display = 0;
        }
    }
}
