/*
 * A priced product for a time range; ToString returns its name. The constructor does not set from
 * and to, so they stay at DateTime.MinValue.
 */
using System;

namespace CalraRa.Models
{
    public class ProductDetails
    {
        public int productID { get; set; }
        public string productName { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public decimal price { get; set; }
        public ProductDetails()
        {
            productID = 0;
            productName = "";

            price = 0.0m;
        }

        public override string ToString()
        {
            return productName;
        }
    }
}
