/*
 * Records a chosen service by its ID, whether its terms were accepted, and a reference string.
 */
namespace CalraRa.Models
{
    public class AncillaryServiceSelection
    {
        public int serviceID { get; set; }
        public bool acceptedTermsAndConditions { get; set; }
        public string reference { get; set; }
        public AncillaryServiceSelection()
        {
            serviceID = 0;
            acceptedTermsAndConditions = false;
            reference = "";
        }

        /// <summary>
        /// Copies the three arguments as given, so a null reference stays null, unlike with the
        /// parameterless constructor.
        /// </summary>
        public AncillaryServiceSelection(int _serviceID, bool _acceptTerms, string _reference)
        {
            serviceID = _serviceID;
            acceptedTermsAndConditions = _acceptTerms;
            reference = _reference;
        }
    }
}
