/*
 * A status and the user's stored cards; the list starts empty, so it can be enumerated before it
 * is filled.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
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
