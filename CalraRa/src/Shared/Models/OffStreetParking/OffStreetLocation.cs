/*
 * Off-street parking site with an ID, a name, notes, an online flag, a GPS position, a location
 * type and a distance in kilometres.
 */
using System;

namespace CalraRa.Shared.Models.OffStreetParking
{
	public class OffStreetLocation
	{
		public OffStreetLocation()
		{
			OffStreetID = 0;
			OffStreetName = "";
			notes = "";
			isOnline = false;
			gpsPosition = new OffStreetParkingGPSPosition();
			locationType = new OffStreetLocationType();
		}

		public int OffStreetID { get; set; }
		public string OffStreetName { get; set; }
		public string notes { get; set; }
		public bool isOnline { get; set; }
		public OffStreetParkingGPSPosition gpsPosition { get; set; }
		public OffStreetLocationType locationType { get; set; }
		/// <summary>
		/// The constructor does not set distanceInKms, so it starts at the double default of zero.
		/// </summary>
		public Double distanceInKms { get; set; }
	}
}
