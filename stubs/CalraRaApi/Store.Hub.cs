// Stand-in for the app's backend: the hub prices quoted and the hub parkings paid.
using System;
using System.Collections.Generic;

namespace CalraRaApi
{
    public partial class Store
    {
        /// <summary>Prices quoted by eventPriceReference; paying one uses it up.</summary>
        public Dictionary<string, HubQuote> HubQuotes { get; } = new Dictionary<string, HubQuote>();
        /// <summary>Every hub parking paid, ended ones too.</summary>
        public List<HubParking> HubParkings { get; } = new List<HubParking>();
    }

    public class HubQuote
    {
        public HubZoneData Zone { get; set; }
        public decimal Duration { get; set; }
        public decimal Price { get; set; }
    }

    public class HubParking
    {
        public User User { get; set; }
        public string Reference { get; set; } = "";
        public HubZoneData Zone { get; set; }
        public string Vrn { get; set; } = "";
        public int DurationMinutes { get; set; }
        public decimal Price { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
