/*
 * Payment sheet settings held entirely as strings; totalPrice is text too, so any number
 * formatting is up to the caller.
 */
namespace CalraRa.Models.GooglePayApplePay
{
    public class ApplePayGooglePaySetting
    {
        public string totalPrice { get; set; }
        public string currencyCode { get; set; }
        public string terminalID { get; set; }
        public string merchantIdentifier { get; set; }
        /// <summary>
        /// The constructor does not set productTitle, so unlike the other four fields it stays null
        /// until assigned.
        /// </summary>
        public string productTitle { get; set; }

        public ApplePayGooglePaySetting()
        {
            totalPrice = "";
            currencyCode = "";
            terminalID = "";
            merchantIdentifier = "";
        }
    }
}
