/*
 * Off-street location type ID and name, defaulting to 0 and an empty string.
 */
namespace CalraRa.Shared.Models.OffStreetParking
{
	public class OffStreetLocationType
	{
		public OffStreetLocationType()
		{
			OffStreetTypeID = 0;
			OffStreetType = "";
		}

		public int OffStreetTypeID { get; set; }
		public string OffStreetType { get; set; }
	}
}
