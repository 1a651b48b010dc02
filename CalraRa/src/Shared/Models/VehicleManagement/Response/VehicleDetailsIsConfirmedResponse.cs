/*
 * Reply on whether a vehicle's details are already confirmed; the default instance that the helper
 * returns on error reads as not confirmed.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.VehicleManagement.Response
{
	public class VehicleDetailsIsConfirmedResponse
	{
		public VehicleDetailsIsConfirmedResponse()
		{
			status = new RCResponse();
			isAlreadyConfirmed = false;
		}

		public RCResponse status { get; set; }
		public bool isAlreadyConfirmed { get; set; }
	}
}
