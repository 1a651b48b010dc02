/*
 * Reply listing the parked additional vehicles; parkedFriends starts empty, not null, so a failed
 * call still gives a list to walk.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.VehicleManagement.Response
{
	public class AdditionalVehicleParkedResponse
	{
		public AdditionalVehicleParkedResponse()
		{
			status = new RCResponse();
			parkedFriends = new List<AdditionalVehicleParkedInfo>();
		}

		public RCResponse status { get; set; }
		public List<AdditionalVehicleParkedInfo> parkedFriends { get; set; }
	}
}
