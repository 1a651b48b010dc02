/*
 * A user's order for items, with the items list and a delivery address; both are created empty so
 * neither starts null.
 */
using CalraRa.Models;
using System.Collections.Generic;

namespace CalraRa.RequestModels
{
    public class OrderItemRequest
    {
        public string userReference { get; set; }
        public List<Item> items { get; set; }
        public ContactDetails deliveryAddress { get; set; }

        public OrderItemRequest()
        {
            userReference = "";
            items = new List<Item>();
            deliveryAddress = new ContactDetails();
        }
    }
} 
