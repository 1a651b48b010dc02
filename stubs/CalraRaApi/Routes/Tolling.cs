// Stand-in for the app's backend: the toll tag routes (plans, orders, activation, updates, tag holders, EV declarations).
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// An order ships new tags (serial numbers assigned here) to the user, not yet active; activation
    /// makes one of the user's shipped tags active, which puts it on the white list. An active tag is
    /// on the grey list while the account's balance is under the operator's limit.
    /// </summary>
    public static class Tolling
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("User/TollTags/AccountTypes", () => Api.Locked(store, () =>
                new
                {
                    status = Api.Ok("Tag plans"),
                    accountTypes = store.Data.tollAccountTypes.Select(a => new { a.accountTypeID, a.accountType, a.accountTypeURL }).ToList()
                }));

            api.MapGet("User/TollTags/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new { status = Api.Ok("Toll tags"), tags = store.TollTags.Where(t => t.Owner == u).Select(t => TollTag(store, t)).ToList() }));

            api.MapGet("Tolling/VehicleClasses", () => Api.Locked(store, () =>
                new { status = Api.Ok("Vehicle classes"), classes = store.Data.tollVehicleClasses }));

            api.MapGet("User/TollTags/Order/TermsAndConditions", () => Api.Locked(store, () =>
                new { status = Api.Ok("Terms and conditions"), text = store.Data.tollTagTerms }));

            api.MapPost("User/TollTags/Order/StoredCredit", (OrderStoredCreditRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var refused = Refused(store, r.agreeToTermsAndConditions, r.order, out var price) ?? CreditRefused(u, price);
                return refused != null ? Api.Fail(refused) : Api.Ok(Ship(store, u, r.order, price, "", ""));
            }));

            api.MapPost("User/TollTags/Order/StoredCard", (OrderStoredCardRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var card = store.StoredCardOf(u, r.storedCardID);
                if (card == null)
                    return Api.Fail("This card is not stored on your account.");
                var refused = Refused(store, r.agreeToTermsAndConditions, r.order, out var price);
                return refused != null ? Api.Fail(refused) : Api.Ok(Ship(store, u, r.order, price, ", paid by stored card", card.cardMask));
            }));

            // The tags ship once the payment page accepts the card.
            api.MapPost("User/TollTags/Order/NewCard", (OrderNewCardRequest r, HttpRequest request) => Api.ForUser(store, r.userReference, u =>
            {
                var refused = Refused(store, r.agreeToTermsAndConditions, r.order, out var price);
                if (refused != null)
                    return new { status = Api.Fail(refused), paymentHandlingRedirectURI = "" };
                return new
                {
                    status = Api.Ok("Redirecting to secure payment."),
                    paymentHandlingRedirectURI = store.NewCardPayment(request, "Toll tag order " + Api.Euro(price), r.returnURIs,
                        mask => Ship(store, u, r.order, price, ", paid by card", mask))
                };
            }));

            api.MapPost("User/Activate/TollTag", (TollTagDetailsRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var d = r.tollTagDetails ?? new TagDetails("", "", 0, "");
                var tag = store.TollTagOf(u, d.serialNumber);
                if (tag == null)
                    return Api.Fail("No tag with serial number " + (d.serialNumber ?? "").Trim() + " was shipped to you. Please check the number on the tag.");
                if (tag.Active)
                    return Api.Fail("Tag " + tag.serialNumber + " is already active.");
                var refused = VehicleRefused(store, d.vrn, d.vehicleClassID);
                if (refused != null)
                    return Api.Fail(refused);
                Set(tag, d);
                tag.Active = true;
                return Api.Ok("Tag " + tag.serialNumber + " is now active for " + tag.vrn + ".");
            }));

            api.MapPut("User/Update/TollTagDetails", (TollTagDetailsRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var d = r.tollTagDetails ?? new TagDetails("", "", 0, "");
                var tag = store.TollTagOf(u, d.serialNumber);
                if (tag == null)
                    return Api.Fail("This tag is not on your account.");
                var refused = VehicleRefused(store, d.vrn, d.vehicleClassID);
                if (refused != null)
                    return Api.Fail(refused);
                Set(tag, d);
                return Api.Ok("Tag " + tag.serialNumber + " has been updated.");
            }));

            api.MapGet("Account/Order/ItemsAvailable", () => Api.Locked(store, () =>
                new { status = Api.Ok("Items available"), items = store.Data.tollOrderItems }));

            api.MapPost("Account/Order/Items/AccountCredit", (OrderItemsRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var lines = (r.items ?? new List<OrderLine>()).Select(l => (line: l, item: store.Data.tollOrderItems.FirstOrDefault(i => i.orderItemID == l.orderItemID))).ToList();
                if (lines.Count == 0 || lines.Any(l => l.item == null))
                    return Api.Fail("Please choose an item to order.");
                if (lines.Any(l => l.line.quantity < 1))
                    return Api.Fail("Please order at least one of each item.");
                var total = lines.Sum(l => l.item.orderItemPrice * l.line.quantity);
                var refused = AddressRefused(store, r.deliveryAddress) ?? CreditRefused(u, total);
                if (refused != null)
                    return Api.Fail(refused);
                var text = string.Join(", ", lines.Select(l => l.item.orderItem + " x" + l.line.quantity
                    + (l.line.additionalInformation?.Count > 0 ? " (" + string.Join(", ", l.line.additionalInformation) + ")" : "")));
                store.AddTransaction(u, 0, total, "Order: " + text, "Tolling");
                return Api.Ok("Thank you! Your order (" + Api.Euro(total) + ") will ship to " + r.deliveryAddress.addressLine1 + " within 2 business days.");
            }));

            api.MapGet("User/TollTags/EV/AssignedVehicles/List/{userToken}", (string userToken) => Api.ForUser(store, userToken, u =>
                new { status = Api.Ok("EV vehicles"), tags = store.TollTags.Where(t => t.Owner == u && t.EVClassID != 0).Select(t => TollTag(store, t)).ToList() }));

            api.MapGet("User/TollTags/EV/Class/List", () => Api.Locked(store, () =>
                new { status = Api.Ok("EV classes"), classTypes = store.Data.tollEVClasses }));

            api.MapPost("User/TollTags/EV/Update", (EVDeclarationRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var tag = store.TollTagOf(u, r.serialNumber);
                if (tag == null)
                    return Api.Fail("This tag is not on your account.");
                if (!store.Data.tollEVClasses.Any(c => c.evClassID == r.evClassID))
                    return Api.Fail("Please choose an EV class.");
                tag.EVClassID = r.evClassID;
                return Api.Ok("Tag " + tag.serialNumber + " is now declared as an electric vehicle.");
            }));
        }

        /// <summary>The TollTag shape.</summary>
        static object TollTag(Store store, TollTagRecord t)
        {
            var grey = t.Active && t.Owner.Balance < store.Data.tollGreyListBelow;
            return new
            {
                onWhiteList = t.Active,
                onGreyList = grey,
                onBlackList = false,
                blackListReason = "",
                grayListReason = grey ? "Low balance: please top up your account." : "",
                tollTagNumber = t.serialNumber,
                tagDetails = new TagDetails(t.serialNumber, t.vrn, t.vehicleClassID, t.thirdPartyReference)
            };
        }

        /// <summary>Why an order can't be taken, or null; price is what its tags cost.</summary>
        static string Refused(Store store, bool agreed, TollTagOrder order, out decimal price)
        {
            price = 0;
            var plan = store.Data.tollAccountTypes.FirstOrDefault(a => a.accountTypeID == order?.accountTypeID);
            if (!agreed)
                return "Please agree to the tolling terms and conditions.";
            if (plan == null)
                return "Please choose a tag plan.";
            var vehicles = order.tollTagVehicleInformation ?? new List<VehicleInfo>();
            if (vehicles.Count == 0)
                return "Please give the vehicle for the tag.";
            var refused = vehicles.Select(v => VehicleRefused(store, v.vrn, v.vehicleClassID)).FirstOrDefault(x => x != null)
                ?? AddressRefused(store, order.deliveryAddress);
            price = plan.tagPrice * vehicles.Count;
            return refused;
        }

        static string VehicleRefused(Store store, string vrn, int vehicleClassID) =>
            string.IsNullOrWhiteSpace(vrn) ? "Please enter the vehicle registration."
            : !store.Data.tollVehicleClasses.Any(c => c.vehicleClassID == vehicleClassID) ? "Please choose a vehicle class." : null;

        static string AddressRefused(Store store, ContactDetails a) =>
            string.IsNullOrWhiteSpace(a?.addressLine1) ? "Please enter a delivery address."
            : !store.Data.countries.Any(c => c.countryID == a.countryID) ? "We do not deliver to the country given." : null;

        /// <summary>Why the account credit can't pay price, or null.</summary>
        static string CreditRefused(User u, decimal price) =>
            u.Balance < price ? "Your account credit (" + Api.Euro(u.Balance) + ") does not cover the order (" + Api.Euro(price) + "). Please top up first." : null;

        /// <summary>Ships one tag for each vehicle of the order, paid as said; returns the answer.</summary>
        static string Ship(Store store, User u, TollTagOrder order, decimal price, string paidBy, string reference)
        {
            var serials = order.tollTagVehicleInformation.Select(v => store.ShipTollTag(u,
                v.vrn.Trim().ToUpperInvariant(), v.vehicleClassID, v.thirdPartyReference, order.deliveryAddress).serialNumber).ToList();
            store.AddTransaction(u, paidBy == "" ? 0 : price, price, "Toll tag order " + string.Join(", ", serials) + paidBy, "Tolling", reference: reference);
            return "Thank you! Your tag order has been processed: tag " + string.Join(", ", serials) + " will ship to you within 2 business days.";
        }

        static void Set(TollTagRecord tag, TagDetails d)
        {
            tag.vrn = d.vrn.Trim().ToUpperInvariant();
            tag.vehicleClassID = d.vehicleClassID;
            tag.thirdPartyReference = d.thirdPartyReference ?? "";
        }

        // The tolling request bodies, with the client models' names.
        public record VehicleInfo(string vrn, string thirdPartyReference, int vehicleClassID);
        public record TollTagOrder(int numberOfTollTags, int accountTypeID, List<VehicleInfo> tollTagVehicleInformation, ContactDetails deliveryAddress);
        public record OrderStoredCreditRequest(bool agreeToTermsAndConditions, string userReference, TollTagOrder order);
        public record OrderStoredCardRequest(bool agreeToTermsAndConditions, int storedCardID, string userReference, TollTagOrder order);
        public record OrderNewCardRequest(string userReference, bool agreeToTermsAndConditions, TollTagOrder order, ReturnURIs returnURIs);
        public record TagDetails(string serialNumber, string vrn, int vehicleClassID, string thirdPartyReference);
        public record TollTagDetailsRequest(string userReference, TagDetails tollTagDetails);
        public record OrderLine(int orderItemID, int quantity, List<string> additionalInformation);
        public record OrderItemsRequest(string userReference, List<OrderLine> items, ContactDetails deliveryAddress);
        public record EVDeclarationRequest(string userReference, int evClassID, string serialNumber, string vrn);
    }
}
