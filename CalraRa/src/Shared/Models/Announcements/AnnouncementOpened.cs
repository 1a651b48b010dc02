/*
 * Pairs a user reference with a record ID; the defaults are empty and zero.
 */
namespace CalraRa.Shared.Models.Announcements
{
	public class AnnouncementOpened
	{
		public AnnouncementOpened()
		{
			userReference = "";
			recordID = 0;
		}

		public string userReference { get; set; }
		public int recordID { get; set; }
	}
}
