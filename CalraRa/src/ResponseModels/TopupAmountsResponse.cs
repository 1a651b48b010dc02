/*
 * A status and a TopupAmounts object, both created so neither member starts null.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class TopupAmountsResponse
    {
        public RCResponse status { get; set; }
        public TopupAmounts topUpAmounts { get; set; }

        public TopupAmountsResponse()
        {
            status = new RCResponse();
            topUpAmounts = new TopupAmounts();
        }
    }
}
