/*
 * Profile of a user account: balance, marketing consent, payment info, decal, vrn, user reference,
 * contact details and account types. Each nested object is created by the constructor, so none is
 * null on a new instance.
 */
namespace CalraRa.Models
{
    public class UserDetails
    {
        /// <summary>
        /// The balance is a double here, unlike the decimal amounts in Transaction, so adding money
        /// up across the two types mixes numeric types.
        /// </summary>
        public double balance { get; set; }
        public bool acceptsMarketing { get; set; }
        public PaymentInfo paymentInfo { get; set; }
        public string decal { get; set; }
        public string vrn { get; set; }
        public string userReference { get; set; }
        public ContactDetails contactDetails { get; set; }
        public AccountType userAccountTypes { get; set; }

        public UserDetails()
        {
            balance = 0.0;
            acceptsMarketing = false;
            paymentInfo = new PaymentInfo();
            decal = "";
            vrn = "";
            userReference = "";
            contactDetails = new ContactDetails();
            userAccountTypes = new AccountType();
        }
    }
}
