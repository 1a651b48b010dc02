/*
 * Wraps a list of AreaHistory entries, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace CalraRa.Models.Reservation
{
    public class AreaHistoryList
    {
        public List<AreaHistory> areaList { get; set; }

        public AreaHistoryList()
        {
            areaList = new List<AreaHistory>();
        }
    }
}
