/*
 * Service reply pairing an RCResponse status with a list of OffStreetLocation entries; both are
 * non-null after construction.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.OffStreetParking.Response
{
	public class OffStreetLocationDataResponse
	{
		public OffStreetLocationDataResponse()
		{
			status = new RCResponse();
			locationData = new List<OffStreetLocation>();
		}

		public RCResponse status { get; set; }
		public List<OffStreetLocation> locationData { get; set; }
	}
}
