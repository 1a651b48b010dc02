/*
 * Operating schedule made of lists of active and inactive days plus opening and closing times,
 * split into separate hour and minute ints, all zero by default.
 */
using System.Collections.Generic;

namespace CalraRa.Shared.HubModels
{
    public class HubZoneOperationPeriod
    {
        public HubZoneOperationPeriod()
        {
            activeDays = new List<HubActiveDay>();
            inactiveDays = new List<HubInactiveDay>();
            openingHour = 0;
            openingMinute = 0;
            closingHour = 0;
            closingMinute = 0;
        }

        public List<HubActiveDay> activeDays { get; set; }
        public List<HubInactiveDay> inactiveDays { get; set; }
        public int openingHour { get; set; }
        public int openingMinute { get; set; }
        public int closingHour { get; set; }
        public int closingMinute { get; set; }
        /// <summary>
        /// Not set by the constructor, so additionalInformation stays null until assigned, unlike
        /// the two day lists.
        /// </summary>
        public List<HubZoneAdditionalInformation> additionalInformation { get; set; }
    }
}
