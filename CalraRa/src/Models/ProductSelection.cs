/*
 * What a booking asks for: an area, a product, a quantity, a time range, a promo code and
 * reference strings.
 */
using System;
using System.Collections.Generic;

namespace CalraRa.Models
{
    public class ProductSelection
    {
        public int areaID { get; set; }
        public int quantity { get; set; }
        public int productID { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public string promoCode { get; set; }
        public List<string> references { get; set; }

        /// <summary>
        /// Quantity starts at 1, not 0, and both dates start at 1900-01-01 rather than
        /// DateTime.MinValue; the references list starts empty.
        /// </summary>
        public ProductSelection()
        {
            quantity = 1;
            areaID = 0;
            productID = 0;
            from = DateTime.Parse("1900-01-01");
            to = DateTime.Parse("1900-01-01");
            promoCode = "";
            references = new List<string>();
        }

        /// <summary>
        /// Watch the argument order: the product ID comes before the quantity. The list is stored
        /// as passed, so later changes the caller makes to it show here too.
        /// </summary>
        public ProductSelection(int _areaID, int _productID, int _qty, DateTime _from, DateTime _to, string _promocode, List<string> _references)
        {
            areaID = _areaID;
            productID = _productID;
            quantity = _qty;
            from = _from;
            to = _to;
            promoCode = _promocode;
            references = _references;
        }
    }
}
