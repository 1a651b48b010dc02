/*
 * Request to change a stored vehicle's label or registration, chosen by friendID; fields start
 * empty or zero.
 */
namespace CalraRa.Shared.Models.VehicleManagement.Request
{
	public class EditVehicleRequest
	{
		public EditVehicleRequest()
		{
			userReference = "";
			friendID = 0;
			label = "";
			vrn = "";
		}

		public string userReference { get; set; }
		public int friendID { get; set; }
		public string label { get; set; }
		public string vrn { get; set; }
	}
}
