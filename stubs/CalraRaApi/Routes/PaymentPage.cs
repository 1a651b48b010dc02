// Stand-in for the app's backend: the card payment page that a new-card request opens in the app's web view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// A new-card request creates a pending payment (Store.NewCardPayment) and answers its address;
    /// the page takes a card number and, on submit, completes the payment and redirects to the
    /// request's success, fail or cancel address.
    /// </summary>
    public static class PaymentPage
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("Pay/{id}", (string id) =>
            {
                lock (store.Sync)
                    if (!store.CardPayments.TryGetValue(id, out var payment))
                        return Results.NotFound();
                    else
                        return Results.Content(
                            "<html><body><h1>Secure Payment</h1><p>" + WebUtility.HtmlEncode(payment.Description) + "</p>" +
                            "<form method=\"post\"><input name=\"cardNumber\" placeholder=\"card number\"/>" +
                            "<button name=\"action\" value=\"pay\">Pay</button><button name=\"action\" value=\"cancel\">Cancel</button></form></body></html>",
                            "text/html");
            }).AllowAnonymous();

            api.MapPost("Pay/{id}", (string id, HttpRequest request) =>
            {
                var form = request.ReadFormAsync().GetAwaiter().GetResult();
                lock (store.Sync)
                {
                    if (!store.CardPayments.TryGetValue(id, out var payment))
                        return Results.NotFound();
                    store.CardPayments.Remove(id);
                    if (form["action"] == "cancel")
                        return Results.Redirect(payment.CancelURI);
                    var card = new string(((string)form["cardNumber"] ?? "").Where(char.IsDigit).ToArray());
                    if (!IsCardNumber(card))
                        return Results.Redirect(payment.FailURI);
                    payment.Complete("****" + card.Substring(card.Length - 4));
                    return Results.Redirect(payment.SuccessURI);
                }
            }).AllowAnonymous().DisableAntiforgery();
        }

        /// <summary>13 to 19 digits that pass the Luhn check.</summary>
        static bool IsCardNumber(string digits)
        {
            if (digits.Length < 13 || digits.Length > 19)
                return false;
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                int d = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1 && (d *= 2) > 9)
                    d -= 9;
                sum += d;
            }
            return sum % 10 == 0;
        }
    }

    public class CardPayment
    {
        public string Description { get; set; }
        public string SuccessURI { get; set; }
        public string FailURI { get; set; }
        public string CancelURI { get; set; }
        /// <summary>Runs under the store's lock with the card's mask once the card is accepted.</summary>
        public Action<string> Complete { get; set; }
    }
}
