/*
 * Result of checking a product selection: a status, the checked products, an overall
 * validSelection flag, a total price and ancillary services. The outer constructor fills every
 * field, but the two nested classes have no constructors of their own, so their reference fields
 * start as null and their DateTime fields start at DateTime.MinValue.
 */
using CalraRa.ResponseModels;
using System;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class ProductSelectionResponse
    {
        public RCResponse status { get; set; }
        public List<Product> products { get; set; }
        public bool validSelection { get; set; }
        public double totalPrice { get; set; }
        public List<AncillaryService> ancillaryServices { get; set; }

        public ProductSelectionResponse()
        {
            status = new RCResponse();
            products = new List<Product>();
            validSelection = false;
            totalPrice = 0.0;
            ancillaryServices = new List<AncillaryService>();
        }
        /// <summary>
        /// This nested type shadows the namespace-level ProductDetails only inside
        /// ProductSelectionResponse; the references list and promoCode start as null.
        /// </summary>
        public class ProductDetails
        {
            public int areaID { get; set; }
            public int quantity { get; set; }
            public int productID { get; set; }
            public DateTime from { get; set; }
            public DateTime to { get; set; }
            public string promoCode { get; set; }
            public List<string> references { get; set; }
        }
        /// <summary>
        /// Each product carries its own validation status, its availability and its price;
        /// validationStatus and productDetails start as null.
        /// </summary>
        public class Product
        {
            public RCResponse validationStatus { get; set; }
            public ProductDetails productDetails { get; set; }
            public bool available { get; set; }
            public double price { get; set; }
        }
    }
}
