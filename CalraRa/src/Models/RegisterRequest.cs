/*
 * Registration payload: a nested ContactDetails plus a password, vrn and referral code.
 */
namespace CalraRa.Models
{
    public class RegisterRequest
    {
        public ContactDetails contactDetails { get; set; }
        public string password { get; set; }
        public string vrn { get; set; }
        public string referralCode { get; set; }
        public bool agreeToTermsAndConditions { get; set; }

        public RegisterRequest()
        {
            contactDetails = new ContactDetails();
            password = "";
            vrn = "";
            referralCode = "";
            // Terms acceptance starts as false, so a caller has to set it to true explicitly.
            agreeToTermsAndConditions = false;
        }
    }
}
