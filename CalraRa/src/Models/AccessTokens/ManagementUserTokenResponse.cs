/*
 * Like ManagementTokenResponse, but it also carries a reIssueKey string, which starts empty like
 * the token.
 */
using CalraRa.ResponseModels;
using System;

namespace CalraRa.Models.AccessTokens
{
    public class ManagementUserTokenResponse
    {
        public RCResponse status { get; set; }
        public string token { get; set; }
        public string reIssueKey { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime expiryDate { get; set; }

        public ManagementUserTokenResponse()
        {
            // Status starts from RCResponse(-1, ""), and both dates below start at the same fixed
            // early date, so an unfilled instance reads as expired.
            status = new RCResponse(-1, "");
            token = "";
            reIssueKey = "";
            dateCreated = DateTime.Parse("1900-01-01");
            expiryDate = DateTime.Parse("1900-01-01");
        }
    }
}
