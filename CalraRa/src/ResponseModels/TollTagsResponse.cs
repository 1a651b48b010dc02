/*
 * A status with a list of TollTag entries, each carrying its list flags and details.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class TollTagsResponse
    {
        public RCResponse status { get; set; }
        public List<TollTag> tags { get; set; }
        public TollTagsResponse()
        {
            status = new RCResponse();
            tags = new List<TollTag>();
        }
    }
}
