/*
 * Top-up request carrying a user reference, a payment token string and a decimal amount, empty or
 * zero by default.
 */
namespace CalraRa.Shared.Models.GooglePayApplePay.Request
{
	public class TopupAccountGoogleApplePaymentRequest
	{
		public TopupAccountGoogleApplePaymentRequest()
		{
			userReference = "";
			paymentToken = "";
			amount = 0M;
		}

		public string userReference { get; set; }
		public string paymentToken { get; set; }
		public decimal amount { get; set; }
	}
}
