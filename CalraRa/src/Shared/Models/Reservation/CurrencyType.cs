/*
 * Currency type ID and name, defaulting to 0 and an empty string.
 */
namespace CalraRa.Shared.Models.Reservation
{
    public class CurrencyType
    {
        public CurrencyType()
        {
            typeID = 0;
            type = "";
        }

        public int typeID { get; set; }
        public string type { get; set; }
    }
}
