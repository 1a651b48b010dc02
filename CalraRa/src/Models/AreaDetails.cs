/*
 * Settings for one area: its Area, a currency ID, which contact, VRN and mobile details it
 * requires, whether account login is allowed, and text for terms, directions, map, FAQ and layout.
 */
namespace CalraRa.Models
{
    public class AreaDetails
	{
        public Area area { get; set; }
        public int currencyID { get; set; }
        public bool requiresContactDetails { get; set; }
        public bool requiresVRN { get; set; }
        public bool requiresMobile { get; set; }
        public bool allowsUserAccountLogin { get; set; }
        public string termsAndConditions { get; set; }
        public string directions { get; set; }
        public string mapURI { get; set; }
        public string faqURI { get; set; }
        public AreaLayout layout { get; set; }

        public AreaDetails()
        {
            area = new Area();
            // currencyID starts at 3 rather than 0, the only non-zero number default here; the
            // nested Area and AreaLayout are created so neither is null.
            currencyID = 3;
            requiresContactDetails = false;
            requiresVRN = false;
            requiresMobile = false;
            allowsUserAccountLogin = false;
            termsAndConditions = "";
            directions = "";
            mapURI = "";
            faqURI = "";
            layout = new AreaLayout();
        }




    }
}
