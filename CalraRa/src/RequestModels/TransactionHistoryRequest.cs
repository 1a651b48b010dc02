/*
 * A user's transaction range; from defaults to DateTime.MinValue and to defaults to
 * DateTime.MaxValue, the widest range possible.
 */
using System;

namespace CalraRa.RequestModels
{
    public class TransactionHistoryRequest
    {
        public string userReference { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }

        public TransactionHistoryRequest()
        {
            userReference = "";
            from = DateTime.MinValue;
            to = DateTime.MaxValue;
        }
    }
}
