/*
 * One account ledger row, holding an ID, a zone, credit, debit and balance amounts, a type code, a
 * timestamp and descriptive text. Every field has a zero or empty-string default.
 */
namespace CalraRa.Models
{
    public class Transaction
    {
        /// <summary>
        /// The timestamp is kept as text, so parsing it and choosing its format is left to the
        /// caller.
        /// </summary>
        public string transactionDateTime { get; set; }
        public int transactionID { get; set; }
        public int zoneID { get; set; }
        /// <summary>
        /// credit, debit and balance are decimals, whereas UserDetails.balance is a double.
        /// </summary>
        public decimal credit { get; set; }
        public decimal debit { get; set; }
        public decimal balance { get; set; }
        public int transactionType { get; set; }
        public string ukey { get; set; }
        public string transactionText { get; set; }
        public string area { get; set; }
        public string reference { get; set; }

        public Transaction()
        {
            transactionID = 0;
            zoneID = 0;
            transactionDateTime = "";
            credit = 0;
            debit = 0;
            balance = 0;
            transactionType = 0;
            ukey = "";
            transactionText = "";
            area = "";
            reference = "";
        }
    }
}
