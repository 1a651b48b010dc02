/*
 * A status plus a list of countries; the status starts with rc -1 and success false, and the list
 * starts empty.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class CountriesResponse
    {
        public RCResponse status { get; set; }
        public List<Country> countries { get; set; }

        public CountriesResponse()
        {
            status = new RCResponse();
            countries = new List<Country>();
        }
    }
}
