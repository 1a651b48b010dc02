/*
 * Service reply pairing an RCResponse status with one HubZoneExtraCharge; both are non-null after
 * construction.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
	public class HubZoneExtraChargeResponse
	{
		public HubZoneExtraChargeResponse()
		{
			status = new RCResponse();
			extraChargeInfo = new HubZoneExtraCharge();
		}

		public RCResponse status { get; set; }
		public HubZoneExtraCharge extraChargeInfo { get; set; }
	}
}
