// Stand-in for the app's backend: the cards users stored, their auto topup amounts and the statements sent.
using System.Collections.Generic;
using System.Linq;

namespace CalraRaApi
{
    public partial class Store
    {
        public Dictionary<User, List<StoredCard>> StoredCards { get; } = new Dictionary<User, List<StoredCard>>();
        /// <summary>Each user's auto topup amount; a user without one has none set (0).</summary>
        public Dictionary<User, decimal> AutoTopupAmounts { get; } = new Dictionary<User, decimal>();
        /// <summary>Statements e-mailed (address, the transactions it listed).</summary>
        public List<(string email, List<Transaction> transactions)> Statements { get; } = new List<(string, List<Transaction>)>();
        int storedCardIDs;

        /// <summary>The user's stored cards (call under lock).</summary>
        public List<StoredCard> CardsOf(User user)
        {
            if (!StoredCards.TryGetValue(user, out var cards))
                StoredCards[user] = cards = new List<StoredCard>();
            return cards;
        }

        /// <summary>The card with this id if the user stored it, else null (call under lock).</summary>
        public StoredCard StoredCardOf(User user, int storedCardID) => CardsOf(user).FirstOrDefault(c => c.storedCardID == storedCardID);

        /// <summary>Stores the card as the user's card: an account holds one, so it replaces the one before (call under lock).</summary>
        public StoredCard StoreCard(User user, string cardMask)
        {
            var card = new StoredCard { storedCardID = ++storedCardIDs, cardMask = cardMask };
            CardsOf(user).Clear();
            CardsOf(user).Add(card);
            return card;
        }
    }

    public class StoredCard
    {
        public int storedCardID { get; set; }
        public string cardMask { get; set; } = "";
    }
}
