/*
 * Flags for whether a zone takes card and account credit payments, both off by default.
 */
namespace CalraRa.Models
{
    public class ZonePaymentOptions
    {
        public bool card { get; set; }
        public bool accountCredit { get; set; }

        public ZonePaymentOptions()
        {
            card = false;
            accountCredit = false;
        }
    }
}
