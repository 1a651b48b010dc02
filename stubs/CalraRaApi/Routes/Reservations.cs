// Stand-in for the app's backend: the pre-booking routes (areas, products, selection, payment, history).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// A selection is checked (Products/Select), then held unpaid (Products/Confirm) and paid by
    /// account credit, a stored card or a new card; only paid bookings take spaces and are listed.
    /// </summary>
    public static class Reservations
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("Reservation/CurrencyTypes", () => Api.Locked(store, () =>
                new { status = Api.Ok("Currencies"), currencies = store.Data.reservationCurrencies }));

            api.MapGet("Reservation/Areas/{providerID}", (int providerID) => Api.Locked(store, () =>
            {
                var provider = store.Data.reservationProviders.FirstOrDefault(p => p.providerID == providerID);
                if (provider == null)
                    return new { status = Api.Fail("No areas were found for this provider."), areas = new object[0] };
                return new { status = Api.Ok("Areas"), areas = provider.areas.Select(a => (object)Area(a)).ToArray() };
            }));

            api.MapGet("Reservation/Areas/Coordinates/{providerID}", (int providerID) => Api.Locked(store, () =>
            {
                var provider = store.Data.reservationProviders.FirstOrDefault(p => p.providerID == providerID);
                if (provider == null)
                    return new { status = Api.Fail("No areas were found for this provider."), areaCoordinates = new object[0] };
                return new
                {
                    status = Api.Ok("Areas"),
                    areaCoordinates = provider.areas.Select(a => (object)new { area = Area(a), coordinates = new { a.latitude, a.longitude } }).ToArray()
                };
            }));

            api.MapGet("Reservation/Area/Details/{areaID}", (int areaID) => Api.Locked(store, () =>
            {
                var a = store.FindArea(areaID);
                if (a == null)
                    return new { status = Api.Fail("This area was not found."), details = (object)null };
                return new
                {
                    status = Api.Ok("Area details"),
                    details = (object)new
                    {
                        area = Area(a), a.currencyID, a.requiresContactDetails, a.requiresVRN, a.requiresMobile, a.allowsUserAccountLogin,
                        a.termsAndConditions, a.directions, a.mapURI, a.faqURI, a.layout
                    }
                };
            }));

            // A product's from/to: the period a booking made now would hold.
            api.MapGet("Reservation/Products/{areaID}", (int areaID) => Api.Locked(store, () =>
            {
                var a = store.FindArea(areaID);
                if (a == null)
                    return new { status = Api.Fail("This area was not found."), products = new object[0] };
                var now = DateTime.Now;
                return new
                {
                    status = Api.Ok("Products"),
                    products = a.products.Select(p => (object)new { p.productID, p.productName, from = now, to = now.AddHours(p.hours), p.price }).ToArray()
                };
            }));

            api.MapPost("Reservation/Products/Select", (List<ProductSelectionIn> r) => Api.Locked(store, () =>
            {
                if (r == null || r.Count == 0)
                    return (object)new { status = Api.Fail("Please choose a product.") };
                var lines = r.Select(s => Line(store, s)).ToList();
                var refusals = lines.Select(store.Refusal).ToList();
                return new
                {
                    status = Api.Ok("Selection checked"),
                    products = lines.Select((l, i) => new
                    {
                        validationStatus = refusals[i] == null ? Api.Ok("Available") : Api.Fail(refusals[i]),
                        productDetails = new { areaID = l.Area?.areaID ?? 0, quantity = l.Quantity, productID = l.Product?.productID ?? 0, from = l.From, to = l.To, promoCode = l.PromoCode, references = l.References },
                        available = refusals[i] == null,
                        price = (double)l.Price
                    }),
                    validSelection = refusals.All(x => x == null),
                    totalPrice = (double)lines.Sum(l => l.Price),
                    ancillaryServices = lines.Where(l => l.Area != null).SelectMany(l => l.Area.ancillaryServices).Distinct()
                };
            }));

            api.MapPost("Reservation/Products/Confirm", (ReservationConfirmIn r) => Api.Locked(store, () =>
            {
                var lines = (r.products ?? new List<ProductSelectionIn>()).Select(s => Line(store, s)).ToList();
                if (lines.Count == 0)
                    return new { status = Api.Fail("Please choose a product."), confirmedReservationID = 0L, totalPrice = 0.0 };
                var refusal = lines.Select(store.Refusal).FirstOrDefault(x => x != null);
                var services = new List<AncillaryService>();
                foreach (var s in refusal == null ? r.ancillaryServices ?? new List<AncillaryServiceIn>() : new List<AncillaryServiceIn>())
                {
                    var service = lines.SelectMany(l => l.Area.ancillaryServices).FirstOrDefault(x => x.serviceID == s.serviceID);
                    if (service == null)
                        refusal ??= "This service is not offered at " + lines[0].Area.areaName + ".";
                    else if (service.mustAcceptTermsAndConditions && !s.acceptedTermsAndConditions)
                        refusal ??= "Please accept the terms and conditions of " + service.serviceName + ".";
                    else
                        services.Add(service);
                }
                if (refusal != null)
                    return new { status = Api.Fail(refusal), confirmedReservationID = 0L, totalPrice = 0.0 };
                var booking = new Booking { ID = 500001 + store.Bookings.Count, Lines = lines, Total = lines.Sum(l => l.Price) + services.Sum(s => s.servicePrice) };
                store.Bookings.Add(booking);
                return new { status = Api.Ok("Your selection is held; please pay to complete the booking."), confirmedReservationID = booking.ID, totalPrice = (double)booking.Total };
            }));

            api.MapPost("Reservation/Products/List/StoredCreditAreas", (ReservationPaymentIn r) => Api.ForUser(store, r.userReference, u => new
            {
                status = Api.Ok("Areas that take account credit"),
                areas = store.Data.reservationProviders.SelectMany(p => p.areas.Where(a => a.storedCredit).Select(a => new
                {
                    provider = new { p.providerName, p.providerID },
                    area = Area(a),
                    currency = store.Data.reservationCurrencies.FirstOrDefault(c => c.typeID == a.currencyID)
                }))
            }));

            api.MapPost("Reservation/Products/Payment/StoredCredit", (ReservationPaymentIn r) => Api.ForUser(store, r.userReference, u =>
            {
                var booking = Payable(store, r, out var refusal);
                if (refusal == null && !booking.Area.storedCredit)
                    refusal = "Account credit can't pay for bookings at " + booking.Area.areaName + ".";
                if (refusal == null && u.Balance < booking.Total)
                    refusal = $"Your balance of {u.Balance:0.00} is less than the booking's {booking.Total:0.00}; please top up.";
                if (refusal != null)
                    return Api.Fail(refusal);
                Complete(store, booking, u, r, null);
                return Api.Ok("Your booking is confirmed.");
            }));

            api.MapPost("Reservation/Products/Payment/StoredCard", (ReservationPaymentIn r) => Api.ForUser(store, r.userReference, u =>
            {
                var booking = Payable(store, r, out var refusal);
                var card = store.StoredCardOf(u, r.storedCardID);
                if (refusal == null && card == null)
                    refusal = "This card is not stored on your account.";
                if (refusal != null)
                    return Api.Fail(refusal);
                Complete(store, booking, u, r, card.cardMask);
                return Api.Ok("Your booking is confirmed.");
            }));

            api.MapPost("Reservation/Products/Payment/NewCard", (ReservationPaymentIn r, HttpRequest request) => Api.ForUser(store, r.userReference, u =>
            {
                var booking = Payable(store, r, out var refusal);
                if (refusal != null)
                    return new { status = Api.Fail(refusal), paymentHandlingRedirectURI = "", orderTotalCost = 0m };
                var url = store.NewCardPayment(request, $"{Text(booking)}: {booking.Total:0.00}", r.returnURIs, cardMask =>
                {
                    // Paid meanwhile, or the last space taken: the card is not charged.
                    if (booking.Paid || booking.Lines.Any(l => store.Refusal(l) != null))
                        return;
                    Complete(store, booking, u, r, cardMask);
                });
                return new { status = Api.Ok("Please enter your card details."), paymentHandlingRedirectURI = url, orderTotalCost = booking.Total };
            }));

            api.MapGet("Reservation/Completed/Overview/{userToken}", (string userToken) => Api.ForUser(store, userToken, u => new
            {
                status = Api.Ok("Completed bookings"),
                productsOverview = store.Bookings.Where(b => b.Paid && b.User == u).OrderByDescending(b => b.DateCreated).SelectMany(b => b.Lines.Select(l => new
                {
                    areaID = l.Area.areaID, productID = l.Product.productID, from = l.From, to = l.To, price = l.Price, quantity = l.Quantity,
                    dateCreated = b.DateCreated, confirmedReservationID = b.ID, productName = l.Product.productName, areaName = l.Area.areaName
                })).ToList()
            }));
        }

        static object Area(ReservationArea a) => new { a.areaID, a.areaName };

        static string Text(Booking b) => "Pre-booking " + b.ID + " at " + b.Area.areaName;

        static BookingLine Line(Store store, ProductSelectionIn s)
        {
            var area = store.FindArea(s.areaID);
            var product = area?.products.FirstOrDefault(p => p.productID == s.productID);
            var percentOff = store.Data.reservationPromoCodes.TryGetValue((s.promoCode ?? "").ToUpperInvariant(), out var off) ? off : 0m;
            return new BookingLine
            {
                Area = area, Product = product, From = s.from, To = s.from.AddHours(product?.hours ?? 0), Quantity = s.quantity,
                PromoCode = s.promoCode ?? "", References = s.references ?? new List<string>(),
                Price = Math.Round((product?.price ?? 0) * s.quantity * (100 - percentOff) / 100, 2)
            };
        }

        /// <summary>The held booking that the request pays for, with why it can't be paid (null when it can).</summary>
        static Booking Payable(Store store, ReservationPaymentIn r, out string refusal)
        {
            var booking = store.Bookings.FirstOrDefault(b => b.ID == r.reservationDetails?.confirmedReservationID);
            refusal = booking == null ? "This booking was not found."
                : booking.Paid ? "This booking has already been paid."
                : !r.reservationDetails.acceptsAreaTermsAndConditions ? "Please accept the terms and conditions of " + booking.Area.areaName + "."
                : booking.Lines.Select(store.Refusal).FirstOrDefault(x => x != null);
            return booking;
        }

        /// <summary>Marks the booking paid: account credit is debited, a card (mask given) leaves the balance as it was.</summary>
        static void Complete(Store store, Booking booking, User u, ReservationPaymentIn r, string card)
        {
            store.AddTransaction(u, card == null ? 0 : booking.Total, booking.Total, Text(booking) + (card == null ? "" : ", paid by card " + card),
                booking.Area.areaName, 0, 0, booking.ID.ToString());
            booking.Paid = true;
            booking.User = u;
            booking.Vrn = r.vrn ?? "";
            booking.DateCreated = DateTime.Now;
        }
    }
}

namespace CalraRaApi
{
    // The pre-booking request bodies, with the client models' names.
    public class ProductSelectionIn
    {
        public int areaID { get; set; }
        public int quantity { get; set; } = 1;
        public int productID { get; set; }
        public DateTime from { get; set; }
        public DateTime to { get; set; }
        public string promoCode { get; set; }
        public List<string> references { get; set; }
    }

    public record AncillaryServiceIn(int serviceID, bool acceptedTermsAndConditions, string reference);
    public record ReservationConfirmIn(List<ProductSelectionIn> products, List<AncillaryServiceIn> ancillaryServices);
    public record ReservationDetailsIn(string agentID, bool acceptsAreaTermsAndConditions, bool acceptsMarketing, long confirmedReservationID, ContactDetails deliveryAddress);
    /// <summary>The three payment requests and the stored-credit area list request in one shape.</summary>
    public record ReservationPaymentIn(string userReference, string vrn, int storedCardID, ReservationDetailsIn reservationDetails, ReturnURIs returnURIs);
}
