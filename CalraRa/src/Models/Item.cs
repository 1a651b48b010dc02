/*
 * An ordered item, given by ID and quantity, plus notes; both numbers start at -1, not 0, and the
 * notes list starts empty.
 */
using System.Collections.Generic;

namespace CalraRa.Models
{
    public class Item
	{
        public int orderItemID { get; set; }
        public int quantity { get; set; }
        public List<string> additionalInformation { get; set; }
        public Item()
        {
            orderItemID = -1;
            quantity = -1;
            additionalInformation = new List<string>();
        }
    }
}
