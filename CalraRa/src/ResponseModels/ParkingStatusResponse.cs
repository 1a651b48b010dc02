/*
 * A status and a list of ParkedDetails, so one response can carry several sessions; the list
 * starts empty.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class ParkingStatusResponse
    {
        public RCResponse status { get; set; }
        public List<ParkedDetails> parked { get; set; }

        public ParkingStatusResponse()
        {
            status = new RCResponse();
            parked = new List<ParkedDetails>();
        }
    }
}
