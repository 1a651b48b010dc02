// Stand-in for the app's backend: the operator's topup and auto topup amounts, read from data.json.
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Data
    {
        /// <summary>The range a topup must lie in and the amounts offered.</summary>
        public TopupAmounts topUpAmounts { get; set; } = new TopupAmounts();
        /// <summary>The amounts an auto topup may be set to.</summary>
        public TopupAmounts autoTopUpAmounts { get; set; } = new TopupAmounts();
        /// <summary>The balance under which an auto topup is made.</summary>
        public decimal autoTopUpThreshold { get; set; }
    }

    public class TopupAmounts
    {
        public decimal minimum { get; set; }
        public decimal maximum { get; set; }
        public List<decimal> topUpAmounts { get; set; } = new List<decimal>();
    }
}
