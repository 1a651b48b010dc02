/*
 * Holds two CalraRa.Models.City objects, city and hubCity, with the flags isHubZone and
 * isCalraRaZone, both false by default.
 */
namespace CalraRa.Shared.Models.Parking
{
	public class CustomCityTwo
	{
		public CustomCityTwo()
		{
			city = new CalraRa.Models.City();
			hubCity = new CalraRa.Models.City();
			isHubZone = false;
			isCalraRaZone = false;
		}

		public CalraRa.Models.City city { get; set; }
		public CalraRa.Models.City hubCity { get; set; }
		public bool isHubZone { get; set; }
		public bool isCalraRaZone { get; set; }
	}
}
