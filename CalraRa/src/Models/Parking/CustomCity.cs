/*
 * Wraps a City with an isHubZone flag that defaults to false.
 */
namespace CalraRa.Models.Parking
{
    public class CustomCity
    {
        public City city { get; set; }
        public bool isHubZone { get; set; }
        public CustomCity()
        {
            city = new City();
            isHubZone = false;
        }
    }
}
