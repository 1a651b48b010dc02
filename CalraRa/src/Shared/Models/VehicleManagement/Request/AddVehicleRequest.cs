/*
 * Request to add a vehicle under a user reference; every field starts empty, not null.
 */
namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class AddVehicleRequest
	{
		public AddVehicleRequest()
		{
			userReference = "";
			label = "";
			vrn = "";
		}

		public string userReference { get; set; }
		public string label { get; set; }
		public string vrn { get; set; }
	}
}
