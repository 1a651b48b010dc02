using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.VehicleManagement.Response
{
	public class AdditionalVehicleListResponse
	{
		/// <summary>
		/// friends starts empty, not null, so a failed call still gives a list to add to.
		/// </summary>
		public AdditionalVehicleListResponse()
		{
			status = new RCResponse();
			friends = new List<AdditionalVehicle>();
		}

		public RCResponse status { get; set; }
		public List<AdditionalVehicle> friends { get; set; }
	}
}
