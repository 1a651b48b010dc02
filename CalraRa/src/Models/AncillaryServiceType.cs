/*
 * Pairs a service type ID with its name, which default to zero and empty.
 */
namespace CalraRa.Models
{
    public class AncillaryServiceType
    {
        public int serviceTypeID { get; set; }
        public string serviceType { get; set; }
        public AncillaryServiceType()
        {
            serviceTypeID = 0;
            serviceType = "";
        }
    }
}
