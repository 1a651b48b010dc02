/*
 * A stored card's ID and its cardMask string, defaulting to 0 and empty.
 */
namespace CalraRa.Models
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
