/*
 * A graphic type name with its numeric type ID.
 */
namespace CalraRa.Models
{
    public class Graphic
	{
        public string type { get; set; }
        public int typeID { get; set; }
        public Graphic()
        {
            type = "";
            typeID = 0;
        }
    }
}
