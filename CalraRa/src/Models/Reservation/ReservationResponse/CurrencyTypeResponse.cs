/*
 * Pairs a status object with a list of currency entries; the constructor creates both, so a new
 * instance holds an empty list, not null.
 */
using System.Collections.Generic;

using CalraRa.ResponseModels;

namespace CalraRa.Models.Reservation.ReservationResponse
{
    public class CurrencyTypeResponse
    {
        public RCResponse status { get; set; }
        public List<CurrencyType> currencies { get; set; }

        public CurrencyTypeResponse()
        {
            status = new RCResponse();
            currencies = new List<CurrencyType>();
        }
    }
}
