/*
 * An area ID and name, defaulting to 0 and an empty string.
 */
namespace CalraRa.Models
{
    public class Area
	{
        public int areaID { get; set; }
        public string areaName { get; set; }

        public Area()
        {
            areaID = 0;
            areaName = "";
        }
    }
}
