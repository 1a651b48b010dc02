// Stand-in for the app's backend: the street parking routes (cities, zones, rates, parking and its status) and the vehicle routes.
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// Zones and rates come from the data file; the price is the zone's hourly rate for the minutes
    /// chosen, plus the SMS reminder and, for a card, the zone's card fee. Every payment parks one
    /// of the user's additional vehicles (the app adds the primary one first) until the duration
    /// ends; an ended session leaves the parked list.
    /// </summary>
    public static class Parking
    {
        const string Credit = "account credit";

        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("Parking/Cities/{countryID}", (int countryID) => Api.Locked(store, () => new
            {
                status = Api.Ok("Parking cities"),
                cities = store.Data.parkingCities.Where(c => c.countryID == countryID).Select(c => new { c.cityID, c.city, c.display }).ToList()
            }));

            api.MapGet("Parking/Zones/ExtendedProperties", () => Api.Locked(store, () => Zones(store, z => true)));

            api.MapGet("Parking/Zones/ExtendedProperties/{cityID}", (int cityID) => Api.Locked(store, () => Zones(store, z => z.cityID == cityID)));

            api.MapGet("Parking/Rate/{zoneID}/{duration}", (int zoneID, int duration) => Api.Locked(store, () =>
            {
                var zone = store.Data.parkingZones.FirstOrDefault(z => z.zoneID == zoneID);
                var refusal = zone == null ? "This zone was not found." : Offered(zone, duration);
                if (refusal != null)
                    return new { status = Api.Fail(refusal) };
                return new { status = Api.Ok("Parking rate"), rate = new { rate = Rate(zone, duration) } };
            }));

            api.MapPost("Parking/CardPayment/ExtraCharge", (ExtraChargeRequest r) => Api.Locked(store, () =>
            {
                var zone = store.Data.parkingZones.FirstOrDefault(z => z.zoneID == r.zoneID);
                if (zone == null)
                    return new { status = Api.Fail("This zone was not found.") };
                return new { status = Api.Ok("Card service fee"), extraChargeInfo = new { extraChargeRequired = zone.cardExtraCharge > 0, extraChargeAmount = zone.cardExtraCharge } };
            }));

            api.MapGet("Parking/Parked/{userToken}", (string userToken) => Api.ForUser(store, userToken, u => new
            {
                status = Api.Ok("Parked vehicles"),
                parked = store.ParkingSessions.Where(s => s.User == u && s.Expiry > DateTime.UtcNow).Select(s => new
                {
                    userReference = s.Label == "" ? s.Vrn : s.Vrn + " - " + s.Label,
                    merchantName = "",
                    zoneName = s.ZoneName,
                    expiryTime = ExpiryText(s.Expiry),
                    merchantID = -1,
                    zoneID = s.ZoneID
                }).ToList()
            }));

            api.MapPost("Park/Friend/StoredCredit", (ParkRequest r) => Api.ForUser(store, r.userReference, u => Park(store, u, r, Credit, null)));

            api.MapPost("Park/Friend/StoredCard", (ParkStoredCardRequest r) => Api.ForUser(store, r.details?.userReference, u =>
            {
                var card = store.StoredCardOf(u, r.storedCardID);
                return Park(store, u, r.details, "card " + card?.cardMask, card == null ? "This card is not stored on your account." : null);
            }));

            api.MapPost("Park/Friend/NewCard", (ParkNewCardRequest r, HttpRequest request) => Api.ForUser(store, r.details?.userReference, u =>
            {
                var refusal = Check(store, u, r.details, true, out var vehicle, out var zone, out var price);
                if (refusal != null)
                    return new { status = Api.Fail(refusal) };
                var url = store.NewCardPayment(request, $"Parking {vehicle.vrn} in {zone.zoneName}: {Api.Euro(price)}", r.returnURIs,
                    cardMask => PayAndPark(store, u, r.details, vehicle, zone, price, "card " + cardMask));
                return new { status = Api.Ok("Please enter your card details."), paymentHandlingRedirectURI = url };
            }));

            api.MapPost("Park/GooglePay", (GooglePayParkRequest r) => Api.ForUser(store, r.details?.userReference, u =>
                Park(store, u, r.details, "Google Pay", string.IsNullOrEmpty(r.paymentToken) ? "The Google Pay payment was not completed." : null)));

            api.MapGet("Park/Friend/List/{userToken}", (string userToken) => Api.ForUser(store, userToken, u => new
            {
                status = Api.Ok("Your vehicles"),
                // The primary registration is the account's own; the app shows it itself.
                friends = store.Vehicles.Where(v => v.User == u && v.vrn != u.Vrn)
                    .Select(v => new { v.friendID, v.label, v.vrn, v.dateCreated, v.dateEdited }).ToList()
            }));

            // A registration already held answers its friendID with the refusal: the app parks the
            // primary vehicle by adding it and reading only the friendID.
            api.MapPost("Park/Friend/Add", (VehicleRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var vrn = Vrn(r.vrn);
                var vehicle = store.Vehicles.FirstOrDefault(v => v.User == u && v.vrn == vrn);
                if (vrn == "")
                    return new { status = Api.Fail("Please enter a vehicle registration."), friendID = 0 };
                if (vehicle != null)
                    return new { status = Api.Fail(vrn + " is already one of your vehicles."), friendID = vehicle.friendID };
                vehicle = new FriendVehicle { User = u, friendID = ++store.LastFriendID, label = (r.label ?? "").Trim(), vrn = vrn, dateCreated = DateTime.Now, dateEdited = DateTime.Now };
                store.Vehicles.Add(vehicle);
                return new { status = Api.Ok(vrn + " has been added to your vehicles."), friendID = vehicle.friendID };
            }));

            api.MapPut("Park/Friend/Edit", (VehicleRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var vrn = Vrn(r.vrn);
                var vehicle = store.Vehicles.FirstOrDefault(v => v.User == u && v.friendID == r.friendID);
                if (vehicle == null)
                    return Api.Fail("This vehicle was not found.");
                if (vrn == "")
                    return Api.Fail("Please enter a vehicle registration.");
                if (store.Vehicles.Any(v => v.User == u && v != vehicle && v.vrn == vrn))
                    return Api.Fail(vrn + " is already one of your vehicles.");
                vehicle.vrn = vrn;
                vehicle.label = (r.label ?? "").Trim();
                vehicle.dateEdited = DateTime.Now;
                return Api.Ok(vrn + " has been updated.");
            }));

            api.MapPut("Park/Friend/Remove", (VehicleRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var vehicle = store.Vehicles.FirstOrDefault(v => v.User == u && v.friendID == r.friendID);
                if (vehicle == null)
                    return Api.Fail("This vehicle was not found.");
                store.Vehicles.Remove(vehicle);
                return Api.Ok(vehicle.vrn + " has been removed from your vehicles.");
            }));

            api.MapGet("Tolling/VehicleDetails/{vrn}", (string vrn) => Api.Locked(store, () =>
            {
                var known = store.Data.vehicleDescriptions.FirstOrDefault(k => Vrn(k.vrn) == Vrn(vrn));
                if (known == null)
                    return new { status = Api.Fail("No details were found for " + Vrn(vrn) + ".") };
                return new { status = Api.Ok("Vehicle details"), vrn = Vrn(known.vrn), known.make, known.model, known.colour };
            }));

            api.MapPost("Tolling/VehicleDetails/Confirm", (VehicleRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                if (Vrn(r.vrn) == "")
                    return Api.Fail("Please enter a vehicle registration.");
                store.ConfirmedVehicles.Add((u.UserID, Vrn(r.vrn)));
                return Api.Ok("The vehicle details have been confirmed.");
            }));

            api.MapPost("Tolling/VehicleDetails/IsConfirmed", (VehicleRequest r) => Api.ForUser(store, r.userReference, u =>
                new { status = Api.Ok("Vehicle details"), isAlreadyConfirmed = store.ConfirmedVehicles.Contains((u.UserID, Vrn(r.vrn))) }));
        }

        /// <summary>The zones chosen, as the app's ZoneExtendedDetails.</summary>
        static object Zones(Store store, Func<ParkingZone, bool> which) => new
        {
            status = Api.Ok("Parking zones"),
            zones = store.Data.parkingZones.Where(which).Select(z => new
            {
                zone = new { z.zoneID, z.zoneName },
                paymentOptions = new { z.card, z.accountCredit },
                z.smsReminderAvailable,
                smsCost = (double)z.smsCost,
                location = new { z.longitude, z.latitude },
                availability = new { z.durations, access = new { z.opening, z.closing, z.displayMessage } },
                z.minStay,
                z.maxStay
            }).ToList()
        };

        static string Offered(ParkingZone zone, int minutes) =>
            zone.durations.Any(d => d.duration == minutes.ToString(CultureInfo.InvariantCulture)) ? null : "This duration is not available in " + zone.zoneName + ".";

        static decimal Rate(ParkingZone zone, int minutes) => Math.Round(zone.ratePerHour * minutes / 60m, 2);

        /// <summary>Why the request can't be parked, or null with the vehicle, the zone and the price to pay.</summary>
        static string Check(Store store, User u, ParkRequest r, bool card, out FriendVehicle vehicle, out ParkingZone zone, out decimal price)
        {
            vehicle = store.Vehicles.FirstOrDefault(v => v.User == u && v.friendID == r.friendID);
            zone = store.Data.parkingZones.FirstOrDefault(z => z.zoneID == r.zoneID);
            price = 0;
            if (vehicle == null)
                return "Please choose one of your vehicles.";
            if (zone == null)
                return "This zone was not found.";
            if (card ? !zone.card : !zone.accountCredit)
                return "This payment option is not accepted in " + zone.zoneName + ".";
            if (r.requestSMS && (!zone.smsReminderAvailable || string.IsNullOrWhiteSpace(r.mobileNumber)))
                return "An SMS reminder needs a mobile number.";
            price = Rate(zone, r.duration) + (r.requestSMS ? zone.smsCost : 0) + (card ? zone.cardExtraCharge : 0);
            return Offered(zone, r.duration);
        }

        /// <summary>
        /// Parks the request paid by paidBy (account credit must cover the price), or answers why not:
        /// a refused payment (paymentRefusal, else null) comes before the reasons of Check.
        /// </summary>
        static object Park(Store store, User u, ParkRequest r, string paidBy, string paymentRefusal)
        {
            var refusal = Check(store, u, r, paidBy != Credit, out var vehicle, out var zone, out var price);
            if (refusal == null && paidBy == Credit && u.Balance < price)
                refusal = $"Your balance of {Api.Euro(u.Balance)} is too low for this parking ({Api.Euro(price)}). Please top up or pay by card.";
            refusal = paymentRefusal ?? refusal;
            return refusal != null ? Api.Fail(refusal) : Api.Ok(PayAndPark(store, u, r, vehicle, zone, price, paidBy));
        }

        /// <summary>
        /// Takes the payment (from the balance, or a card that pays the parking in the same row) and
        /// starts the session.
        /// </summary>
        static string PayAndPark(Store store, User u, ParkRequest r, FriendVehicle vehicle, ParkingZone zone, decimal price, string paidBy)
        {
            var text = $"Parking {vehicle.vrn} in {zone.zoneName}";
            store.AddTransaction(u, paidBy == Credit ? 0 : price, price, paidBy == Credit ? text : text + ", paid by " + paidBy, zone.zoneName, zone.zoneID, 0, vehicle.vrn);
            var session = new ParkingSession
            {
                User = u, Vrn = vehicle.vrn, Label = vehicle.label, ZoneID = zone.zoneID, ZoneName = zone.zoneName,
                Expiry = DateTime.UtcNow.AddMinutes(r.duration)
            };
            store.ParkingSessions.Add(session);
            return $"{vehicle.vrn} is parked in {zone.zoneName} until {session.Expiry.ToLocalTime():HH:mm}. {Api.Euro(price)} was paid by {paidBy}.";
        }

        static string ExpiryText(DateTime expiry)
        {
            var left = (int)Math.Ceiling((expiry - DateTime.UtcNow).TotalMinutes);
            return $"{expiry.ToLocalTime():dd/MM/yyyy HH:mm} ({(left >= 60 ? $"{left / 60} h {left % 60} min" : $"{left} min")} left)";
        }

        static string Vrn(string vrn) => (vrn ?? "").Trim().ToUpperInvariant();

        // The request bodies, with the client models' names.
        public record ExtraChargeRequest(int zoneID, decimal amount);
        public record ParkRequest(string userReference, int friendID, int zoneID, int duration, bool requestSMS, string mobileNumber);
        public record ParkStoredCardRequest(int storedCardID, ParkRequest details);
        public record ParkNewCardRequest(ReturnURIs returnURIs, ParkRequest details);
        public record GooglePayParkRequest(string paymentToken, ParkRequest details);
        public record VehicleRequest(string userReference, int friendID, string label, string vrn);
    }
}
