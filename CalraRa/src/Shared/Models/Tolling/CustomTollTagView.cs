/*
 * Wraps a CalraRa.Models.TollTag with two access-tag flags, both false by default, and status
 * text.
 */
namespace CalraRa.Shared.Models.Tolling
{
	public class CustomTollTagView
	{
		public CustomTollTagView()
		{
			tollTag = new CalraRa.Models.TollTag();
			isAccessTag = false;
			accessTagActive = false;
			statusText = "";
		}

		public CalraRa.Models.TollTag tollTag { get; set; }
		public bool isAccessTag { get; set; }
		public bool accessTagActive { get; set; }
		public string statusText { get; set; }
	}
}
