/*
 * Says whether a card payment needs an extra charge and how much it is; by default there is no
 * charge and the amount is zero.
 */
namespace CalraRa.Models.Parking
{
    public class CardPaymentExtraCharge
    {
        public bool extraChargeRequired { get; set; }
        public decimal extraChargeAmount { get; set; }

        public CardPaymentExtraCharge()
        {
            extraChargeRequired = false;
            extraChargeAmount = 0m;
        }
    }
}
