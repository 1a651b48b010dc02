/*
 * One parked additional vehicle: which vehicle it is, where it is parked and until when.
 * expiryTime is held as text, not a date; strings start empty and IDs at zero.
 */
namespace CalraRa.Shared.Models.VehicleManagement
{
	public class AdditionalVehicleParkedInfo
	{
		public AdditionalVehicleParkedInfo()
		{
			friendID = 0;
			label = "";
			vrn = "";
			zoneID = 0;
			zoneName = "";
			expiryTime = "";
		}

		public int friendID { get; set; }
		public string label { get; set; }
		public string vrn { get; set; }
		public int zoneID { get; set; }
		public string zoneName { get; set; }
		public string expiryTime { get; set; }
	}
}
