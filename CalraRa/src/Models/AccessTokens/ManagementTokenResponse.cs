/*
 * Token result holding a status, the token string and its creation and expiry times.
 */
using CalraRa.ResponseModels;
using System;

namespace CalraRa.Models.AccessTokens
{
    public class ManagementTokenResponse
    {
        public RCResponse status { get; set; }
        public string token { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime expiryDate { get; set; }

        public ManagementTokenResponse()
        {
            // Status is built with RCResponse(-1, "") rather than the parameterless constructor
            // most other responses here use.
            status = new RCResponse(-1, "");
            token = "";
            // Both timestamps start at the same fixed early date, so an unfilled response compares
            // as already expired.
            dateCreated = DateTime.Parse("1900-01-01");
            expiryDate = DateTime.Parse("1900-01-01");
        }
    }
}
