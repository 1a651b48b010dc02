/*
 * Holds three layout strings, top, bottom and head, each starting empty rather than null.
 */
namespace CalraRa.Models
{
    public class AreaLayout
	{
        public string top { get; set; }
        public string bottom { get; set; }
        public string head { get; set; }
        public AreaLayout()
        {
            top = "";
            bottom = "";
            head = "";
        }
    }
}
