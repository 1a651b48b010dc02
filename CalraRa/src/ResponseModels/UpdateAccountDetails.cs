/*
 * A user reference with the contact details to update.
 */
using CalraRa.Models;

namespace CalraRa.ResponseModels
{
    public class UpdateAccountDetails
    {
        public string userReference { get; set; }
        public ContactDetails contactDetails { get; set; }

        public UpdateAccountDetails()
        {
            userReference = "";
            contactDetails = new ContactDetails();
        }

        /// <summary>
        /// Sets only the contact details, so userReference keeps its default of null rather than
        /// empty.
        /// </summary>
        public UpdateAccountDetails(ContactDetails _contactDetails)
        {
            contactDetails = _contactDetails;
        }

    }
}
