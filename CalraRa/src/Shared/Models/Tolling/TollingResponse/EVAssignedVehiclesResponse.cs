/*
 * Service reply pairing an RCResponse status with a list of CalraRa.Models.TollTag entries; both
 * are non-null after construction.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Tolling.TollingResponse
{
	public class EVAssignedVehiclesResponse
	{
		public EVAssignedVehiclesResponse()
		{
			status = new RCResponse();
			tags = new List<CalraRa.Models.TollTag>();
		}

		public RCResponse status { get; set; }
        public List<CalraRa.Models.TollTag> tags { get; set; }
	}
}
