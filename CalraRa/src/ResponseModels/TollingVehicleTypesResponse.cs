/*
 * A status with vehicle classes, held in a list named classes that is created empty at
 * construction.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class TollingVehicleTypesResponse
    {
        public RCResponse status { get; set; }
        public List<TollingVehicleTypes> classes { get; set; }

        public TollingVehicleTypesResponse()
        {
            status = new RCResponse();
            classes = new List<TollingVehicleTypes>();
        }
    }
}
