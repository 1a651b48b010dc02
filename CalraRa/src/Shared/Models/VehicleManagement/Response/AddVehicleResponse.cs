/*
 * Reply to adding a vehicle: the call's status and the new vehicle's friendID, which is zero by
 * default.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.VehicleManagement.Response
{
	public class AddVehicleResponse
	{
		public AddVehicleResponse()
		{
			status = new RCResponse();
			friendID = 0;
		}

		public RCResponse status { get; set; }
		public int friendID { get; set; }
	}
}
