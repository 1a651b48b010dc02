/*
 * Response joining a status with an AutoTopupAmountThreshold; both are created by the constructor,
 * so neither is null on a new instance.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Topup.TopupResponse
{
    public class AutoTopupAmountThresholdResponse
    {
        public RCResponse status { get; set; }
        public AutoTopupAmountThreshold info { get; set; }

        public AutoTopupAmountThresholdResponse()
        {
            status = new RCResponse();
            info = new AutoTopupAmountThreshold();
        }
    }
}
