using CalraRa.Models.GooglePayApplePay;

namespace CalraRa.Interfaces
{
    /// <summary>
    /// Implemented by each platform; the result comes back through MessagingCenter as
    /// "Pay_Success" (the payment token) or "Pay_Error" (the message).
    /// </summary>
    public interface IApplePayGooglePayService
    {
        void Payment(ApplePayGooglePaySetting setting);
    }
}
