/*
 * Access holds opening and closing times and a message, all as strings; Availability pairs an
 * Access with a list of Duration entries.
 */
using System.Collections.Generic;

namespace CalraRa.Models
{
    public class Access
	{
        public string opening { get; set; }
        public string closing { get; set; }
        public string displayMessage { get; set; }
        public string extendedProperties { get; set; }

        public Access()
        {
            opening = "";
            closing = "";
            displayMessage = "";
            extendedProperties = "";
        }
    }


    public class Availability
	{
        public List<Duration> durations { get; set; }
        public Access access { get; set; }


        /// <summary>
        /// Both members are created here, so a new Availability has an empty durations list and a
        /// blank Access.
        /// </summary>
        public Availability()
        {
            durations = new List<Duration>();
            access = new Access();
        }

        /// <summary>
        /// Returns the list's own ToString, not text built from each Duration.
        /// </summary>
        public override string ToString()
        {
            return durations.ToString();
        }
    }
}
