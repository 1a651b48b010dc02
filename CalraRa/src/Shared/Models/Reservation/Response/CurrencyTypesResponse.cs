/*
 * Service reply pairing an RCResponse status with a list of CurrencyType entries; both are created
 * up front, so neither starts null.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Reservation.Response
{
    public class CurrencyTypesResponse
    {
        public CurrencyTypesResponse()
        {
            status = new RCResponse();
            currencies = new List<CurrencyType>();
        }

        public RCResponse status { get; set; }
        public List<CurrencyType> currencies { get; set; }
    }
}
