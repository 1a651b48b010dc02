namespace CalraRa.Shared.HubModels
{
    public class HubParkingPrice
    {
        /// <summary>
        /// price defaults to zero and eventPriceReference to empty until filled from a response.
        /// </summary>
        public HubParkingPrice()
        {
            price = 0M;
            eventPriceReference = "";
        }

        public decimal price { get; set; }
        public string eventPriceReference { get; set; }
    }
}
