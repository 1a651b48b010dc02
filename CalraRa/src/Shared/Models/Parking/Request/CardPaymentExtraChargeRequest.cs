/*
 * Zone ID with a decimal amount, defaulting to zero.
 */
namespace CalraRa.Shared.Models.Parking.Request
{
	public class CardPaymentExtraChargeRequest
	{
		public CardPaymentExtraChargeRequest()
		{
			zoneID = 0;
			amount = 0M;
		}

		public int zoneID { get; set; }
		public decimal amount { get; set; }

	}
}
