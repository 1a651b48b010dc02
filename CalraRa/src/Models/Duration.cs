/*
 * One duration choice: a description, the duration itself as a string, and extra properties text.
 */
namespace CalraRa.Models
{
    public class Duration
	{
        public string description { get; set; }
        public string duration { get; set; }
        public string extendedProperties { get; set; }

        public Duration()
        {
            description = "";
            duration = "";
            extendedProperties = "";
        }
    }
}
