/*
 * A balance with its debit and credit totals as decimals, all starting at zero.
 */
namespace CalraRa.Models
{
    public class CustomerBalance
    {
        public decimal balance { get; set; }
        public decimal debit { get; set; }
        public decimal credit { get; set; }

        public CustomerBalance()
        {
            balance = 0;
            credit = 0;
            debit = 0;
        }
    }
}
