/*
 * Top-up limits and suggested amounts; nothing here checks that the listed amounts fall between
 * minimum and maximum.
 */
using System.Collections.Generic;

namespace CalraRa.Models
{
    public class TopupAmounts
    {
        public decimal minimum { get; set; }
        public decimal maximum { get; set; }
        public List<decimal> topUpAmounts { get; set; }

        public TopupAmounts()
        {
            minimum = 0;
            maximum = 0;
            topUpAmounts = new List<decimal>();
        }
    }
}
