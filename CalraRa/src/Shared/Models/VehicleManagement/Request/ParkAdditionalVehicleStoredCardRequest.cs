/*
 * Parking request for an additional vehicle charged to the stored card named by storedCardID, with
 * the shared park details.
 */
namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class ParkAdditionalVehicleStoredCardRequest
	{
		public ParkAdditionalVehicleStoredCardRequest()
		{
			storedCardID = 0;
			details = new ParkAdditionalVehicleRequest();
		}

		public int storedCardID { get; set; }
		public ParkAdditionalVehicleRequest details { get; set; }
	}
}
