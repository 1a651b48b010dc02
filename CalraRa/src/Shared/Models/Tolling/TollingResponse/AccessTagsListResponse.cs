/*
 * Service reply pairing an RCResponse status with a list of AccessTag entries; both are created up
 * front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Tolling.TollingResponse
{
    public class AccessTagsListResponse
    {
        public AccessTagsListResponse()
        {
            status = new RCResponse();
            list = new List<AccessTag>();
        }

        public RCResponse status { get; set; }
        public List<AccessTag> list { get; set; }
    }
}
