/*
 * Holds one stored card as an integer ID and a mask string.
 */
namespace CalraRa.Shared.Models.Payment
{
    public class StoredCard
    {
        public int storedCardID { get; set; }
        public string cardMask { get; set; }

        public StoredCard()
        {
            storedCardID = 0;
            cardMask = "";
        }
    }
}
