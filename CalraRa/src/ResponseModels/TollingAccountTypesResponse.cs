/*
 * A status with the available tolling account types; the list is created empty, so it is not null
 * after construction.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class TollingAccountTypesResponse
    {
        public RCResponse status { get; set; }
        public List<TollingAccountTypes> accountTypes { get; set; }

        public TollingAccountTypesResponse()
        {
            status = new RCResponse();
            accountTypes = new List<TollingAccountTypes>();
        }
    }
} 
