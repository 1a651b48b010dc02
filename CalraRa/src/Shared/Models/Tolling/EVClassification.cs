/*
 * EV class ID and name, defaulting to 0 and an empty string.
 */
namespace CalraRa.Shared.Models.Tolling
{
    public class EVClassification
    {
        public EVClassification()
        {
            evClassID = 0;
            evClass = "";
        }

        public int evClassID { get; set; }
        public string evClass { get; set; }
    }
}
