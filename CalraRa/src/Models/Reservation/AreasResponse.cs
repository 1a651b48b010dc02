/*
 * Response joining a status with a list of areas; both start as new, empty objects.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class AreasResponse
    {
        public RCResponse status { get; set; }
        public List<Area> areas { get; set; }

        public AreasResponse()
        {
            status = new RCResponse();
            areas = new List<Area>();
        }
    }
}
