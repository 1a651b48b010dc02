/*
 * Service reply pairing an RCResponse status with a list of HubCurrency entries; both are created
 * up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.HubModels.Response
{
    public class HubCurrencyListResponse
    {
        public HubCurrencyListResponse()
        {
            status = new RCResponse();
            currencyTypes = new List<HubCurrency>();
        }

        public RCResponse status { get; set; }
        public List<HubCurrency> currencyTypes { get; set; }
    }
}
