/*
 * Currency ID and name; the constructor sets no defaults, so currencyName starts null.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubCurrency
    {
        public HubCurrency()
        {
        }

        public int currencyID { get; set; }
        public string currencyName { get; set; }
    }
}
