/*
 * Holds one currency entry as an integer ID and a type string, starting at zero and empty.
 */
namespace CalraRa.Models.Reservation
{
    public class CurrencyType
    {
        public int typeID { get; set; }
        public string type { get; set; }

        public CurrencyType()
        {
            typeID = 0;
            type = "";
        }
    }
}
