/*
 * Transaction query for one user between from and to; the defaults MinValue and MaxValue cover the
 * whole DateTime range.
 */
using System;

namespace CalraRa.Shared.HubModels.Request
{
    public class HubTransactionRequest
    {
        public HubTransactionRequest()
        {
            userReference = "";
            from = DateTime.MinValue;
            to = DateTime.MaxValue;
        }

        public string userReference { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }
    }
}
