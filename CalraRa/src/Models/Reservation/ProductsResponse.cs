/*
 * Response joining a status with a list of namespace-level ProductDetails; both start as new,
 * empty objects.
 */
using CalraRa.ResponseModels;
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class ProductsResponse
    {
        public RCResponse status { get; set; }
        public List<ProductDetails> products { get; set; }

        public ProductsResponse()
        {
            status = new RCResponse();
            products = new List<ProductDetails>();
        }
    }
}
