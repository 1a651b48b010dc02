/*
 * Service reply pairing an RCResponse status with a list of Announcement entries; both are
 * non-null after construction.
 */
using System.Collections.Generic;
using CalraRa.ResponseModels;

namespace CalraRa.Shared.Models.Announcements.Response
{
	public class AnnouncementListResponse
	{
		public AnnouncementListResponse()
		{
			status = new RCResponse();
			announcements = new List<Announcement>();
		}

		public RCResponse status { get; set; }
		public List<Announcement> announcements { get; set; }
	}
}
