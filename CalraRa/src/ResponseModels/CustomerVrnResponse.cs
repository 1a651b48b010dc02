/*
 * Pairs a call status with a list of vehicle registration strings; both start non-null, the list
 * empty.
 */
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class CustomerVrnResponse
    {
        public RCResponse status { get; set; }

        public List<string> vrns { get; set; }

        public CustomerVrnResponse()
        {
            status = new RCResponse();
            vrns = new List<string>();
        }
    }
}
