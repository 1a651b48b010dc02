/*
 * Contact and address record used by registration and user details; every string field starts as
 * string.Empty, so callers can read any of them without a null check.
 */
namespace CalraRa.Models
{
    public class ContactDetails
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string companyName { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        public string addressLine4 { get; set; }
        public string zip { get; set; }
        /// <summary>
        /// The country is held only as a numeric ID, not as a Country object.
        /// </summary>
        public int countryID { get; set; }

        public ContactDetails()
        {
            firstName = string.Empty;
            lastName = string.Empty;
            companyName = string.Empty;
            mobile = string.Empty;
            email = string.Empty;
            addressLine1 = string.Empty;
            addressLine2 = string.Empty;
            addressLine3 = string.Empty;
            addressLine4 = string.Empty;
            zip = string.Empty;
            // countryID defaults to 3, not 0, so a blank ContactDetails already points at a
            // country, while a new Country object starts with ID 0.
            countryID = 3;
        }
    }
}
