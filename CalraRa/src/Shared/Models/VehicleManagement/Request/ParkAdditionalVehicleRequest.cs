/*
 * Parking details for an additional vehicle, nested in both the new-card and the stored-card
 * requests. mobileNumber goes with requestSMS; the numbers start at zero and the strings empty.
 */
namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class ParkAdditionalVehicleRequest
	{
		public ParkAdditionalVehicleRequest()
		{
			userReference = "";
			friendID = 0;
			zoneID = 0;
			duration = 0;
			requestSMS = false;
			mobileNumber = "";
		}

		public string userReference { get; set; }
		public int friendID { get; set; }
		public int zoneID { get; set; }
		public int duration { get; set; }
		public bool requestSMS { get; set; }
		public string mobileNumber { get; set; }
	}
}
