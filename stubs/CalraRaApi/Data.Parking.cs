// Stand-in for the app's backend: the operator's parking data (cities, zones and their rates, known vehicles).
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Data
    {
        public List<ParkingCity> parkingCities { get; set; } = new List<ParkingCity>();
        public List<ParkingZone> parkingZones { get; set; } = new List<ParkingZone>();
        /// <summary>What the vehicle register holds for a registration (Tolling/VehicleDetails).</summary>
        public List<KnownVehicle> vehicleDescriptions { get; set; } = new List<KnownVehicle>();
    }

    public class ParkingCity
    {
        public int cityID { get; set; }
        public string city { get; set; } = "";
        public int countryID { get; set; }
        public int display { get; set; } = 1;
    }

    /// <summary>A street parking zone; the price is ratePerHour for each hour of the duration chosen.</summary>
    public class ParkingZone
    {
        public int zoneID { get; set; }
        public int cityID { get; set; }
        public string zoneName { get; set; } = "";
        public string latitude { get; set; } = "";
        public string longitude { get; set; } = "";
        public string opening { get; set; } = "";
        public string closing { get; set; } = "";
        public string displayMessage { get; set; } = "";
        /// <summary>The durations on offer, each in minutes.</summary>
        public List<ZoneDuration> durations { get; set; } = new List<ZoneDuration>();
        public decimal ratePerHour { get; set; }
        public bool smsReminderAvailable { get; set; }
        public decimal smsCost { get; set; }
        public bool card { get; set; }
        public bool accountCredit { get; set; } = true;
        /// <summary>The fee added to a card payment; 0 for none.</summary>
        public decimal cardExtraCharge { get; set; }
        public string minStay { get; set; } = "";
        public string maxStay { get; set; } = "";
    }

    public class ZoneDuration
    {
        public string description { get; set; } = "";
        public string duration { get; set; } = "";
    }

    public class KnownVehicle
    {
        public string vrn { get; set; } = "";
        public string make { get; set; } = "";
        public string model { get; set; } = "";
        public string colour { get; set; } = "";
    }
}
