/*
 * Latitude and longitude of an off-street site, both starting at zero.
 */
namespace CalraRa.Shared.Models.OffStreetParking
{
	public class OffStreetParkingGPSPosition
	{
		public OffStreetParkingGPSPosition()
		{
			latitude = 0.00;
			longitude = 0.00;
		}

		public double latitude { get; set; }
		public double longitude { get; set; }
	}
}
