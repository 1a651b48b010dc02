/*
 * Tariff and timing details for a zone: its time unit, minimum and maximum unit durations,
 * operating period, per-unit price, maximum tariff and currency.
 */
namespace CalraRa.Shared.HubModels
{
    public class HubZoneDetail
    {
        public HubZoneDetail()
        {
            zone = new HubZone();
            timeUnit = new HubTimeUnit();
            minUnitDuration = 0.00;
            maxUnitDuration = 0.00;
            operationPeriod = new HubZoneOperationPeriod();
            // Prices here are double, while HubParkingPrice and HubTransaction use decimal, so
            // combining them needs an explicit conversion.
            pricePerTimeUnit = 0.00;
            maxTariff = 0.00;
            // Starts as a HubCurrency whose name is null, since HubCurrency sets no defaults.
            currency = new HubCurrency();
        }

        public HubZone zone { get; set; }
        public HubTimeUnit timeUnit { get; set; }
        public double minUnitDuration { get; set; }
        public double maxUnitDuration { get; set; }
        public HubZoneOperationPeriod operationPeriod { get; set; }
        public double pricePerTimeUnit { get; set; }
        public double maxTariff { get; set; }
        public HubCurrency currency { get; set; }
    }
}
