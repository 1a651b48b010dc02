/*
 * Request to remove a stored vehicle, chosen by friendID under the user reference.
 */
namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class RemoveVehicleRequest
	{
		public RemoveVehicleRequest()
		{
			userReference = "";
			friendID = 0;
		}

		public string userReference { get; set; }
		public int friendID { get; set; }
	}
}
