// Stand-in for the app's backend: the stored card, topup, auto topup and transaction history routes.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    public static class Payments
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("Account/StoredCards/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new { status = Api.Ok("Stored cards"), storedCards = store.CardsOf(u).ToList() }));

            // The card is stored once the payment page accepts it.
            api.MapPost("Account/StoredCards/StoreNewCard", (StoreNewCardRequest r, HttpRequest request) => Api.ForUser(store, r.userReference, u =>
                new
                {
                    status = Api.Ok("Redirecting to secure payment."),
                    paymentHandlingRedirectURI = store.NewCardPayment(request, "Store a card on your account", r.returnURIs, mask => store.StoreCard(u, mask))
                }));

            api.MapPut("Account/StoredCards/RemoveCard", (RemoveCardRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var card = store.StoredCardOf(u, r.storedCardID);
                if (card == null)
                    return Api.Fail("This card is not stored on your account.");
                store.CardsOf(u).Remove(card);
                return Api.Ok("Card " + card.cardMask + " has been removed.");
            }));

            api.MapGet("Account/TopUp/Amounts", () => Api.Locked(store, () =>
                new { status = Api.Ok("Topup amounts"), topUpAmounts = store.Data.topUpAmounts }));

            // Read without a token check by the app.
            api.MapGet("Account/AutoTopUp/Amounts", () => Api.Locked(store, () =>
                new { status = Api.Ok("Auto topup amounts"), topUpAmounts = store.Data.autoTopUpAmounts })).AllowAnonymous();

            // Spelt as the app calls it.
            api.MapGet("Account/AutoTopUp/CurrentAmountAndThrehold/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new
                {
                    status = Api.Ok("Auto topup"),
                    info = new { autoTopupAmount = store.AutoTopupAmounts.GetValueOrDefault(u), autoTopupThreshold = store.Data.autoTopUpThreshold }
                }));

            api.MapPut("Account/Update/AutoTopUp/Amount", (UpdateAutoTopupAmount r) => Api.ForUser(store, r.userReference, u =>
            {
                if (!store.Data.autoTopUpAmounts.topUpAmounts.Contains(r.amount))
                    return Api.Fail("Please choose one of the auto topup amounts offered.");
                store.AutoTopupAmounts[u] = r.amount;
                return Api.Ok("Your auto topup amount is now " + Api.Euro(r.amount) + ".");
            }));

            api.MapPost("Account/TopUp/Card/New", (TopupNewCardRequest r, HttpRequest request) => Api.ForUser(store, r.userReference, u =>
            {
                var amount = r.paymentRequestDetails?.amount ?? 0;
                var refused = Refused(store, amount);
                if (refused != null)
                    return new { status = refused, paymentHandlingRedirectURI = "" };
                return new
                {
                    status = Api.Ok("Redirecting to secure payment."),
                    paymentHandlingRedirectURI = store.NewCardPayment(request, "Topup " + Api.Euro(amount), r.returnURIs,
                        mask => store.AddTransaction(u, amount, 0, "Topup - Card", reference: mask))
                };
            }));

            api.MapPost("Account/TopUp/Card/Stored", (TopupStoredCardRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var card = store.StoredCardOf(u, r.storedCardID);
                if (card == null)
                    return Api.Fail("This card is not stored on your account.");
                return TopUp(store, u, r.amount, "Topup - Stored Card", card.cardMask);
            }));

            api.MapPost("Account/TopUp/GooglePay", (TopupGooglePayRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                if (string.IsNullOrEmpty(r.paymentToken))
                    return Api.Fail("The Google Pay payment was not authorised.");
                return TopUp(store, u, r.amount, "Topup - Google Pay", "Google Pay");
            }));

            api.MapPost("History/Transactions/BetweenDates", (TransactionHistoryRequest r) => Api.ForUser(store, r.userReference, u =>
                new
                {
                    status = Api.Ok("Transactions"),
                    transactions = u.Transactions.Where(t => t.Date >= r.from.ToUniversalTime() && t.Date <= r.to.ToUniversalTime())
                        .OrderByDescending(t => t.Date).ToList()
                }));

            api.MapPost("History/Transactions/EmailStatement", (TransactionStatementRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                store.Statements.Add((u.ContactDetails.email, u.Transactions.ToList()));
                return Api.Ok("A statement of " + u.Transactions.Count + " transactions has been sent to " + u.ContactDetails.email + ".");
            }));
        }

        /// <summary>A refusal when the amount lies outside the operator's topup range, else null.</summary>
        static object Refused(Store store, decimal amount)
        {
            var range = store.Data.topUpAmounts;
            return amount < range.minimum || amount > range.maximum
                ? Api.Fail("The topup amount must be between " + Api.Euro(range.minimum) + " and " + Api.Euro(range.maximum) + ".") : null;
        }

        /// <summary>Raises the balance by amount, paid as text and reference say, unless the amount is refused.</summary>
        static object TopUp(Store store, User u, decimal amount, string text, string reference)
        {
            var refused = Refused(store, amount);
            if (refused != null)
                return refused;
            store.AddTransaction(u, amount, 0, text, reference: reference);
            return Api.Ok("Your account has been topped up by " + Api.Euro(amount) + ".");
        }
    }
}

namespace CalraRaApi
{
    // The payment request bodies, with the client models' names.
    public record StoreNewCardRequest(string userReference, ReturnURIs returnURIs);
    public record RemoveCardRequest(string userReference, int storedCardID);
    public record UpdateAutoTopupAmount(string userReference, decimal amount);
    public record PaymentRequestDetails(decimal amount, ReturnURIs returnURIs);
    public record TopupNewCardRequest(string userReference, PaymentRequestDetails paymentRequestDetails, ReturnURIs returnURIs);
    public record TopupStoredCardRequest(string userReference, int storedCardID, decimal amount);
    public record TopupGooglePayRequest(string userReference, string paymentToken, decimal amount);
    public record TransactionHistoryRequest(string userReference, DateTime from, DateTime to);
    public record TransactionStatementRequest(string userReference);
}
