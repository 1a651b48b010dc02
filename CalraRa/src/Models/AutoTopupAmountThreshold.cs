/*
 * Two decimal auto top-up settings, amount and threshold, both zero by default; nothing here
 * checks one against the other.
 */
namespace CalraRa.Models
{
    public class AutoTopupAmountThreshold
    {
        public decimal autoTopupAmount { get; set; }
        public decimal autoTopupThreshold { get; set; }

        public AutoTopupAmountThreshold()
        {
            autoTopupAmount = 0;
            autoTopupThreshold = 0;
        }
    }
}
