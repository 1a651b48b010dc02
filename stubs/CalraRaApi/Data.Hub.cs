// Stand-in for the app's backend: the operator's hub data (merchants and their car parks, currencies, time units and prices).
using System.Collections.Generic;
using System.Text.Json;

namespace CalraRaApi
{
    public partial class Data
    {
        public List<HubCurrency> hubCurrencies { get; set; } = new List<HubCurrency>();
        public List<HubTimeUnit> hubTimeUnits { get; set; } = new List<HubTimeUnit>();
        public List<HubZoneType> hubZoneTypes { get; set; } = new List<HubZoneType>();
        public List<HubMerchant> hubMerchants { get; set; } = new List<HubMerchant>();
        public List<HubZoneData> hubZones { get; set; } = new List<HubZoneData>();
    }

    public class HubCurrency
    {
        public int currencyID { get; set; }
        public string currencyName { get; set; } = "";
    }

    public class HubTimeUnit
    {
        public int unitID { get; set; }
        public string unitName { get; set; } = "";
        /// <summary>The unit's length, for the end of a parking.</summary>
        public int minutes { get; set; }
    }

    public class HubZoneType
    {
        public int zoneTypeID { get; set; }
        public string zoneType { get; set; } = "";
    }

    public class HubMerchant
    {
        public int merchantID { get; set; }
        public string merchantName { get; set; } = "";
    }

    public class HubPoint
    {
        public int index { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
    }

    /// <summary>
    /// A merchant's car park. The price is pricePerTimeUnit for each unit chosen, at most maxTariff,
    /// plus extraCharge; the duration is between minUnitDuration and maxUnitDuration units.
    /// </summary>
    public class HubZoneData
    {
        public int zoneID { get; set; }
        public int merchantID { get; set; }
        public string zoneName { get; set; } = "";
        public int zoneTypeID { get; set; }
        public List<HubPoint> locationPointList { get; set; } = new List<HubPoint>();
        public int unitID { get; set; }
        public decimal minUnitDuration { get; set; }
        public decimal maxUnitDuration { get; set; }
        public decimal pricePerTimeUnit { get; set; }
        public decimal maxTariff { get; set; }
        public decimal extraCharge { get; set; }
        public int currencyID { get; set; }
        /// <summary>As the app's HubZoneOperationPeriod (days, hours, additional information).</summary>
        public JsonElement operationPeriod { get; set; }
        /// <summary>How the map draws the zone's outline; null for none.</summary>
        public HubPolygon polygon { get; set; }
    }

    public class HubPolygon
    {
        public string strokeColorHex { get; set; } = "";
        public string fillColorHex { get; set; } = "";
        public int strokeWidth { get; set; }
        /// <summary>Where the zone's pin goes; empty strings put it on the first point.</summary>
        public HubPinLocation centeredPinLocation { get; set; } = new HubPinLocation();
    }

    public class HubPinLocation
    {
        public string latitude { get; set; } = "";
        public string longitude { get; set; } = "";
    }
}
