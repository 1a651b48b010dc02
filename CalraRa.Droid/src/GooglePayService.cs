// Stand-in for the Android side of Google Pay (a billing service): answers unpaid unless a test's own call set a payment token.
using System.Threading;
using CalraRa.Droid;
using CalraRa.Interfaces;
using CalraRa.Models.GooglePayApplePay;
using Xamarin.Forms;

[assembly: Dependency(typeof(GooglePayService))]
namespace CalraRa.Droid
{
    /// <summary>
    /// Google Pay is a billing service that can't be had here, so this answers as a phone without
    /// it does: "Pay_Error" with a readable message. Only when a test's own call has set
    /// StandIn.GooglePay.PaymentToken does it answer "Pay_Success" with that token, once.
    /// </summary>
    public class GooglePayService : IApplePayGooglePayService
    {
        public void Payment(ApplePayGooglePaySetting setting)
        {
            StandIn.GooglePay.LastSetting = setting;

            var token = Interlocked.Exchange(ref StandIn.GooglePay.PaymentToken, null);
            if (token == null)
            {
                MessagingCenter.Send<object, string>(this, "Pay_Error", "Google Pay is not available on this device.");
                return;
            }
            MessagingCenter.Send<object, string>(this, "Pay_Success", token);
        }
    }
}

namespace StandIn
{
    /// <summary>Test-facing hooks of the Google Pay stand-in.</summary>
    public static class GooglePay
    {
        /// <summary>Set by a test: the next Payment answers "Pay_Success" with this token, and clears it.</summary>
        public static string PaymentToken;

        /// <summary>The setting the app last asked to pay (price, currency, title).</summary>
        public static ApplePayGooglePaySetting LastSetting { get; internal set; }
    }
}
