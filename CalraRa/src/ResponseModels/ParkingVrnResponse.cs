/*
 * A status plus a list of VRN strings, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class ParkingVrnResponse
    {
        public RCResponse status { get; set; }
        public List<string> vrns { get; set; }

        public ParkingVrnResponse()
        {
            status = new RCResponse();
            vrns = new List<string>();
        }
    }
}
