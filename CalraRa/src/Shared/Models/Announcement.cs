/*
 * An announcement record, shown in list cells by title and dateCreated; title and message start
 * empty, not null.
 */
using System;

namespace CalraRa.Shared.Models
{
    public class Announcement
    {
        public Announcement()
        {
            title = "";
            message = "";
        }

        public int recordID { get; set; }
        public string title { get; set; }
        public string message { get; set; }
        public DateTime dateCreated { get; set; }
        public bool opened { get; set; }
        public bool urgent { get; set; }
    }
}
