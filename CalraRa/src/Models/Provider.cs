/*
 * A provider's name and ID, defaulting to empty and zero.
 */
namespace CalraRa.Models
{
    public class Provider
	{
        public string providerName { get; set; }
        public int providerID { get; set; }
        public Provider()
        {
            providerName = "";
            providerID = 0;
        }
    }
}
