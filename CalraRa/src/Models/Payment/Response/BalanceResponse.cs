/*
 * Pairs a call status with a customer balance; the constructor fills both so neither is null on a
 * new object.
 */
using CalraRa.ResponseModels;

namespace CalraRa.Models.Payment.Response
{
    public class BalanceResponse
    {
        public RCResponse status { get; set; }

        public CustomerBalance balance { get; set; }

        public BalanceResponse()
        {
            status = new RCResponse();
            balance = new CustomerBalance();
        }
    }
}
