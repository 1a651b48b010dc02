/*
 * Extra-charge query for a zone, given its ID and a decimal parking rate.
 */
namespace CalraRa.Shared.HubModels.Request
{
	public class HubZoneExtraChargeRequest
	{
		public HubZoneExtraChargeRequest()
		{
			hubZoneID = 0;
			parkingRate = 0M;
		}

		public int hubZoneID { get; set; }
		public decimal parkingRate { get; set; }
	}
}
