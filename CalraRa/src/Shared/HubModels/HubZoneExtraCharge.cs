/*
 * Reply to an extra-charge query: whether a charge applies and its decimal amount, defaulting to
 * false and zero.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubZoneExtraCharge
    {
        public HubZoneExtraCharge()
        {
            extraChargeRequired = false;
            extraChargeAmount = 0M;
        }

        public bool extraChargeRequired { get; set; }
        public decimal extraChargeAmount { get; set; }
    }
}
