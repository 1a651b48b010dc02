/*
 * An account type's ID, its name and a URL for it, all starting at zero or empty.
 */
namespace CalraRa.Models
{
    public class TollingAccountTypes
    {
        public int accountTypeID { get; set; }
        public string accountType { get; set; }
        public string accountTypeURL { get; set; }

        public TollingAccountTypes()
        {
            accountTypeID = 0;
            accountType = "";
            accountTypeURL = "";

        }
    }
}
