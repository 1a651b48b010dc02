/*
 * Pairs an RCResponse status with a list of hub transactions; the constructor creates both, so a
 * fresh response has an empty list rather than null.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.HubModels.Response
{
    public class HubTransactionResponse
    {
        public RCResponse status { get; set; }
        public List<Shared.HubModels.HubTransaction> transactions { get; set; }

        public HubTransactionResponse()
        {
            status = new RCResponse();
            transactions = new List<Shared.HubModels.HubTransaction>();
        }
    }
}
