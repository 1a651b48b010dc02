/*
 * A status and a list of Transaction entries, created empty so a new response has no null members.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class TransactionsResponse
    {
        public RCResponse status { get; set; }
        public List<Transaction> transactions { get; set; }

        public TransactionsResponse()
        {
            status = new RCResponse();
            transactions = new List<Transaction>();
        }

    }
}
