/*
 * A status and a list of City entries, starting with rc -1 and an empty list.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class ParkingCitiesResponse
    {
        public RCResponse status { get; set; }
        public List<City> cities { get; set; }

        public ParkingCitiesResponse()
        {
            status = new RCResponse();
            cities = new List<City>();
        }
    }
}
