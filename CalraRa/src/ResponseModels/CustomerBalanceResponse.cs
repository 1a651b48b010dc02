/*
 * A status and a CustomerBalance, both created so a new response reports rc -1 and zero balances.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class CustomerBalanceResponse
	{
        public RCResponse status { get; set; }
        public CustomerBalance balance { get; set; }
        public CustomerBalanceResponse()
        {
            status = new RCResponse();
            balance = new CustomerBalance();
        }
    }
}
