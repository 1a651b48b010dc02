/*
 * Holds a customer's balance together with its debit and credit amounts, all as decimals starting
 * at zero.
 */
namespace CalraRa.Models.Payment
{
    public class CustomerBalance
    {
        public decimal balance { get; set; }

        public decimal debit { get; set; }

        public decimal credit { get; set; }

        public CustomerBalance()
        {
            balance = decimal.Zero;
            credit = decimal.Zero;
            debit = decimal.Zero;
        }
    }
}
