// Stand-in for the app's backend: the hub routes (merchants' car parks, prices, paying from the balance, hub transactions).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;

namespace CalraRaApi.Routes
{
    /// <summary>
    /// Merchants, their car parks (zones), currencies and time units come from the data file. A
    /// price is quoted for a number of the zone's time units and paid by its eventPriceReference:
    /// paying charges the balance, adds a transaction and starts a hub parking for that duration.
    /// </summary>
    public static class Hub
    {
        public static void Map(RouteGroupBuilder api, Store store)
        {
            api.MapGet("HubParking/Merchant/List/All", () => Api.Locked(store, () =>
                new { status = Api.Ok("Merchants"), merchants = store.Data.hubMerchants }));

            api.MapGet("HubParking/Zone/List/All", () => Api.Locked(store, () =>
                new { status = Api.Ok("Car parks"), zones = store.Data.hubZones.Select(z => Zone(store, z)).ToList() }));

            api.MapGet("HubParking/Zone/List/{merchantID}", (int merchantID) => Api.Locked(store, () =>
                store.Data.hubMerchants.Any(m => m.merchantID == merchantID)
                    ? new { status = Api.Ok("Car parks"), zones = store.Data.hubZones.Where(z => z.merchantID == merchantID).Select(z => Zone(store, z)).ToList() }
                    : new { status = Api.Fail("This merchant was not found."), zones = Enumerable.Empty<object>().ToList() }));

            api.MapGet("HubParking/Zone/Details/ForMerchant/{merchantID}", (int merchantID) => Api.Locked(store, () =>
                store.Data.hubMerchants.Any(m => m.merchantID == merchantID)
                    ? new { status = Api.Ok("Car parks"), zoneDetails = store.Data.hubZones.Where(z => z.merchantID == merchantID).Select(z => Detail(store, z)).ToList() }
                    : new { status = Api.Fail("This merchant was not found."), zoneDetails = Enumerable.Empty<object>().ToList() }));

            api.MapGet("HubParking/Zone/Details/ForZone/{zoneID}", (int zoneID) => Api.Locked(store, () =>
            {
                var zone = ZoneOf(store, zoneID);
                return zone == null
                    ? new { status = Api.Fail("This car park was not found."), zoneDetails = Enumerable.Empty<object>().ToList() }
                    : new { status = Api.Ok("Car park"), zoneDetails = new[] { Detail(store, zone) }.ToList() };
            }));

            api.MapGet("HubParking/Polygon/Settings/{hubZoneID}", (int hubZoneID) => Api.Locked(store, () =>
            {
                var p = ZoneOf(store, hubZoneID)?.polygon;
                if (p == null)
                    return new { status = Api.Fail("This car park has no outline settings.") };
                return new { status = Api.Ok("Outline settings"), polygonZone = new { hubZoneID, p.strokeColorHex, p.fillColorHex, p.strokeWidth, p.centeredPinLocation } };
            }));

            // The duration counts the zone's time units; the quote is kept until it is paid.
            api.MapPost("HubParking/Event/Price/Duration", (PriceRequest r) => Api.Locked(store, () =>
            {
                var zone = ZoneOf(store, r.zoneID);
                if (zone == null)
                    return new { status = Api.Fail("This car park was not found.") };
                if (r.duration < zone.minUnitDuration || r.duration > zone.maxUnitDuration)
                    return new { status = Api.Fail($"Please choose between {zone.minUnitDuration} and {zone.maxUnitDuration} {Unit(store, zone).unitName} in {zone.zoneName}.") };
                var quote = new HubQuote { Zone = zone, Duration = r.duration, Price = Math.Round(Math.Min(r.duration * zone.pricePerTimeUnit, zone.maxTariff) + zone.extraCharge, 2) };
                var reference = Guid.NewGuid().ToString("N");
                store.HubQuotes[reference] = quote;
                return new { status = Api.Ok(Money(store, zone, quote.Price)), response = new { price = quote.Price, eventPriceReference = reference } };
            }));

            api.MapPost("HubParkingPayment/Stored/Credit", (StoredCreditRequest r) => Api.ForUser(store, r.userReference, u =>
            {
                var info = r.hubParkingInfo;
                var quote = store.HubQuotes.GetValueOrDefault(info?.eventPriceReference ?? "");
                var refusal = quote == null ? "This price is no longer valid, please choose the duration again."
                    : string.IsNullOrWhiteSpace(info.vrn) ? "Please choose a vehicle."
                    : u.Balance < quote.Price ? $"Your balance is too low for this parking ({Money(store, quote.Zone, quote.Price)}). Please top up."
                    : null;
                if (refusal != null)
                    return new { status = Api.Fail(refusal) };
                store.HubQuotes.Remove(info.eventPriceReference);
                var now = DateTime.UtcNow;
                var minutes = (int)(quote.Duration * Unit(store, quote.Zone).minutes);
                var p = new HubParking
                {
                    User = u, Reference = Guid.NewGuid().ToString("N"), Zone = quote.Zone, Vrn = info.vrn.Trim().ToUpperInvariant(),
                    DurationMinutes = minutes, Price = quote.Price, Start = now, End = now.AddMinutes(minutes)
                };
                store.HubParkings.Add(p);
                store.AddTransaction(u, 0, p.Price, $"Parking {p.Vrn} in {p.Zone.zoneName}", Merchant(store, p.Zone).merchantName, p.Zone.zoneID, 0, p.Reference);
                return new
                {
                    status = Api.Ok($"{p.Vrn} is parked in {p.Zone.zoneName} until {p.End.ToLocalTime():dd/MM/yyyy HH:mm}."),
                    response = new { zone = Zone(store, p.Zone), price = p.Price, vrn = p.Vrn, externalEventReference = info.externalEventReference ?? "", parkingStart = p.Start, parkingEnd = p.End, parkedReference = p.Reference }
                };
            }));

            // The user's hub parkings that have not ended.
            api.MapGet("Parking/Status/{userToken}", (string userToken) => Api.ForUser(store, userToken, u => new
            {
                status = Api.Ok("Hub parkings"),
                transactions = store.HubParkings.Where(p => p.User == u && p.End > DateTime.UtcNow).Select(p => Transaction(store, p)).ToList()
            }));
        }

        static HubZoneData ZoneOf(Store store, int zoneID) => store.Data.hubZones.FirstOrDefault(z => z.zoneID == zoneID);

        static HubMerchant Merchant(Store store, HubZoneData z) => store.Data.hubMerchants.FirstOrDefault(m => m.merchantID == z.merchantID) ?? new HubMerchant();

        static HubTimeUnit Unit(Store store, HubZoneData z) => store.Data.hubTimeUnits.FirstOrDefault(t => t.unitID == z.unitID) ?? new HubTimeUnit();

        static HubCurrency Currency(Store store, HubZoneData z) => store.Data.hubCurrencies.FirstOrDefault(c => c.currencyID == z.currencyID) ?? new HubCurrency();

        static string Money(Store store, HubZoneData z, decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + Currency(store, z).currencyName;

        /// <summary>The app's HubZone.</summary>
        static object Zone(Store store, HubZoneData z) => new
        {
            merchant = Merchant(store, z),
            z.zoneID,
            z.zoneName,
            z.locationPointList,
            type = store.Data.hubZoneTypes.FirstOrDefault(t => t.zoneTypeID == z.zoneTypeID) ?? new HubZoneType()
        };

        /// <summary>The app's HubZoneDetail.</summary>
        static object Detail(Store store, HubZoneData z) => new
        {
            zone = Zone(store, z),
            timeUnit = new { Unit(store, z).unitID, Unit(store, z).unitName },
            z.minUnitDuration,
            z.maxUnitDuration,
            z.operationPeriod,
            z.pricePerTimeUnit,
            z.maxTariff,
            currency = Currency(store, z)
        };

        /// <summary>The app's HubTransaction.</summary>
        static object Transaction(Store store, HubParking p) => new
        {
            completedHubParkingReferenceID = p.Reference,
            parkingRequestID = store.HubParkings.IndexOf(p) + 1,
            zone = Zone(store, p.Zone),
            merchant = Merchant(store, p.Zone),
            vrn = p.Vrn,
            durationMinutes = p.DurationMinutes,
            price = p.Price,
            startDate = p.Start,
            endDate = p.End
        };

        // The request bodies, with the client models' names.
        public record PriceRequest(int zoneID, decimal duration);
        public record ParkInfo(string vrn, string eventPriceReference, string externalEventReference);
        public record StoredCreditRequest(ParkInfo hubParkingInfo, string userReference);
    }
}
