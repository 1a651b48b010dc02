/*
 * Groups an Area with its product details; ProductDetails resolves to a namespace-level type, not
 * the class nested in ProductSelectionResponse.
 */
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class AreaHistory
    {
        public Area area { get; set; }
        public List<ProductDetails> details { get; set; }

        public AreaHistory()
        {
            area = new Area();
            details = new List<ProductDetails>();
        }
    }
}
