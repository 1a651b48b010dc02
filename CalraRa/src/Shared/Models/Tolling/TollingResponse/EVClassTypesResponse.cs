/*
 * Service reply pairing an RCResponse status with a list of EVClassification entries; both are
 * created up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.Shared.Models.Tolling;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Tolling.TollingResponse
{
	public class EVClassTypesResponse
	{
		public EVClassTypesResponse()
		{
			status = new RCResponse();
			classTypes = new List<EVClassification>();
		}

		public RCResponse status { get; set; }
		public List<EVClassification> classTypes { get; set; }
	}
}
