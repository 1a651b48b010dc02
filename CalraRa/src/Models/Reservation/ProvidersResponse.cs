/*
 * The constructor sets nothing, so status and providers both stay null until assigned.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class ProvidersResponse
    {
        public RCResponse status { get; set; }
        public List<Provider> providers { get; set; }

        public ProvidersResponse()
        {

        }
    }
}
