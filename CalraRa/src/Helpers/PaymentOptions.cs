using System.Collections.Generic;
using System.Threading.Tasks;
using CalraRa.Shared.Models.Payment;
using Xamarin.Forms;

namespace CalraRa.Helpers
{
    /// <summary>
    /// The card and phone payment options that the payment pages offer.
    /// </summary>
    public static class PaymentOptions
    {
        /// <summary>
        /// Adds the stored card, if any, then a new card with this subtitle. Only the first stored
        /// card is offered, as on the payment details page; returns its ID, 0 when there is none.
        /// </summary>
        public static async Task<int> AddCardOptions(List<CustomPaymentOption> items, string newCardSubtitle)
        {
            int storedCardID = 0;
            var cards = await RestService.Shared.Payment_GetStoredCards();
            if (cards.status.success && cards.storedCards.Count > 0)
            {
                storedCardID = cards.storedCards[0].storedCardID;
                items.Add(new CustomPaymentOption { title = "Stored Card", subtitle = cards.storedCards[0].cardMask, paymentTypeID = (int)CustomPaymentOptionType.StoredCard, image = "card", type = CustomPaymentOptionType.StoredCard });
            }

            items.Add(new CustomPaymentOption { title = "New Card", subtitle = newCardSubtitle, paymentTypeID = (int)CustomPaymentOptionType.NewCard, image = "card", type = CustomPaymentOptionType.NewCard });
            return storedCardID;
        }

        /// <summary>
        /// Adds the phone's own payment, Google Pay on Android or Apple Pay on iOS, subtitled
        /// "{verb} using ...".
        /// </summary>
        public static void AddPhonePayOption(List<CustomPaymentOption> items, string verb)
        {
            if (Device.RuntimePlatform == Device.Android)
                items.Add(new CustomPaymentOption { title = "Google Pay", subtitle = verb + " using Google Pay", paymentTypeID = (int)CustomPaymentOptionType.GooglePay, image = "googlepay", type = CustomPaymentOptionType.GooglePay });
            else if (Device.RuntimePlatform == Device.iOS)
                items.Add(new CustomPaymentOption { title = "Apple Pay", subtitle = verb + " using Apple Pay", paymentTypeID = (int)CustomPaymentOptionType.ApplePay, image = "applepay", type = CustomPaymentOptionType.ApplePay });
        }
    }
}
