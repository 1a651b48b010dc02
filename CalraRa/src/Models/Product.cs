/*
 * A product ID and name; ToString returns just the name.
 */
namespace CalraRa.Models
{
    public class Product
    {
        public int productID { get; set; }
        public string productName { get; set; }
        public Product()
        {
            productID = 0;
            productName = "";
        }

        public override string ToString()
        {
             return productName;
        }


    }
}
