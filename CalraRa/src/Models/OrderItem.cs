/*
 * An orderable item with a name, price and description; its ID starts at -1 while its price starts
 * at 0.
 */
namespace CalraRa.Models
{
    public class OrderItem
	{
        public int orderItemID { get; set; }
        public string orderItem { get; set; }
        public decimal orderItemPrice { get; set; }
        public string orderItemDescription { get; set; }
        public OrderItem()
        {
            orderItemID = -1;
            orderItem = "";
            orderItemPrice = 0;
            orderItemDescription = "";
        }
    }
}
