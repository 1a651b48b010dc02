/*
 * Reply to a vehicle lookup: the call's status plus registration, make, model and colour; every
 * string starts empty, not null.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.VehicleManagement.Response
{
	public class VehicleDescriptionResponse
	{
		public VehicleDescriptionResponse()
		{
			status = new RCResponse();
			vrn = "";
			make = "";
			model = "";
			colour = "";
		}

		public RCResponse status { get; set; }
		public string vrn { get; set; }
		public string make { get; set; }
		public string model { get; set; }
		public string colour { get; set; }
	}
}
