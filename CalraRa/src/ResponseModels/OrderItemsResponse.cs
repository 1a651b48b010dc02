/*
 * A status with the list of orderable items; until it is filled, the status is unsuccessful and
 * the list is empty.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.ResponseModels
{
    public class OrderItemsResponse
    {
        public RCResponse status { get; set; }
        public List<OrderItem> items { get; set; }

        public OrderItemsResponse()
        {
            status = new RCResponse();
            items = new List<OrderItem>();
        }
    }
} 
