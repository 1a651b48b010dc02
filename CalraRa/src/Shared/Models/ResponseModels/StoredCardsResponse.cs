/*
 * Pairs a status object with the list of stored cards; the constructor creates an empty list, so
 * callers can iterate it without a null check.
 */
using System.Collections.Generic;

using CalraRa.ResponseModels;
using CalraRa.Shared.Models.Payment;

namespace CalraRa.Shared.Models.ResponseModels
{
    public class StoredCardsResponse
    {
        public RCResponse status { get; set; }
        public List<StoredCard> storedCards { get; set; }

        public StoredCardsResponse()
        {
            status = new RCResponse();
            storedCards = new List<StoredCard>();
        }
    }
}
