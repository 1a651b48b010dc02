/*
 * Service reply pairing an RCResponse status with a list of HubMerchant entries; both are created
 * up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubMerchantListResponse
    {
        public HubMerchantListResponse()
        {
            status = new RCResponse();
            merchants = new List<HubMerchant>();
        }

        public RCResponse status { get; set; }
        public List<HubMerchant> merchants { get; set; }
    }
}
