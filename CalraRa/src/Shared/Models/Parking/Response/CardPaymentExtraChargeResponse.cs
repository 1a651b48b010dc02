/*
 * Service reply pairing an RCResponse status with a CardPaymentExtraCharge from
 * CalraRa.Models.Parking; both are created up front.
 */
using CalraRa.ResponseModels;
using CalraRa.Models.Parking;

namespace CalraRa.Shared.Models.Parking.Response
{
	public class CardPaymentExtraChargeResponse
	{
		public CardPaymentExtraChargeResponse()
		{
            status = new RCResponse();
            extraChargeInfo = new CardPaymentExtraCharge();
		}

		public RCResponse status { get; set; }
        public CardPaymentExtraCharge extraChargeInfo { get; set; }
	}
}
