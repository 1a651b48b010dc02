/*
 * Loads the server's top-up limits and the payment choices, then checks the typed amount and sends
 * it by one of three routes. OnPageLoad has to succeed first: it sets amounts, MinText and
 * storedCardID, which the payment methods read. A new card goes through SendToPaymentGateway to a
 * payment page. The stored card and the phone wallet go through SendAndShowStatus to the status
 * page, and the wallet's token arrives by a MessagingCenter message from the platform service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Interfaces;
using CalraRa.Models;
using CalraRa.Models.GooglePayApplePay;
using CalraRa.RequestModels;
using CalraRa.Shared.Models.GooglePayApplePay.Request;
using CalraRa.Shared.Models.Payment;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Tops up the wallet with the amount typed, by new card, the stored card, or Google Pay /
    /// Apple Pay. The amount must lie between the server's minimum and maximum.
    /// </summary>
    public class TopupViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled by OnPageLoad with the card options first, then the phone pay option, and swapped
        /// in as one ReplaceRange change.
        /// </summary>
        public ObservableRangeCollection<CustomPaymentOption> CustomPaymentOptionsCollection { get; set; } = new ObservableRangeCollection<CustomPaymentOption>();

        /// <summary>
        /// Server limits; until OnPageLoad succeeds, IsValidAmount compares against the initial
        /// values of a new TopupAmounts.
        /// </summary>
        TopupAmounts amounts = new TopupAmounts();
        /// <summary>
        /// Returned by PaymentOptions.AddCardOptions in OnPageLoad and sent with each stored-card
        /// topup.
        /// </summary>
        int storedCardID;

        /// <summary>
        /// Holds both limits and doubles as the popup text when an amount is out of range.
        /// </summary>
        string minText = "";
        public string MinText
        {
            get => minText;
            set => SetProperty(ref minText, value);
        }

        /// <summary>
        /// Raw text from the page, parsed only when a payment starts.
        /// </summary>
        string selectedAmount = "";
        public string SelectedAmount
        {
            get => selectedAmount;
            set => SetProperty(ref selectedAmount, value);
        }

        public ICommand NewCardCommand => new Command(async () => await TopupNewCard());
        public ICommand StoredCardCommand => new Command(async () => await TopupStoredCard());
        public ICommand TermsConditionsCommand => new Command(async () => await ShowTerms(() => RestService.Shared.Customer_GetRegisterTermsAndConditions()));

        public TopupViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Topup";
        }

        public async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Topup_GetTopupAmounts();
                // On failure the options and limits keep their previous values; finally still
                // clears IsBusy.
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                    return;
                }
                amounts = response.topUpAmounts;
                // With limits 10 and 500 this reads "Minimum topup amount is" plus both values as
                // formatted by CurrencyFormatter.
                MinText = $"Minimum topup amount is {CurrencyFormatter.OutputToCurrency(amounts.minimum)}, maximum is {CurrencyFormatter.OutputToCurrency(amounts.maximum)}";

                List<CustomPaymentOption> items = new List<CustomPaymentOption>();

                // AddCardOptions adds its entries to items and returns the stored card's id.
                storedCardID = await PaymentOptions.AddCardOptions(items, "Topup with a new card");

                PaymentOptions.AddPhonePayOption(items, "Topup");

                CustomPaymentOptionsCollection.ReplaceRange(items);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads SelectedAmount; false (with a popup) when it is not a number within the limits.
        /// </summary>
        bool IsValidAmount(out decimal amount)
        {
            // Empty or non-numeric text fails here. With limits 10 and 500, "5" parses but fails
            // the range check, while "500" passes because both bounds are inclusive.
            if (!decimal.TryParse(SelectedAmount, out amount))
            {
                ShowTimedPopupError("topup amount is required");
                return false;
            }
            if (amount < amounts.minimum || amount > amounts.maximum)
            {
                ShowTimedPopupError(MinText);
                return false;
            }
            return true;
        }

        async Task TopupNewCard()
        {
            if (!IsValidAmount(out decimal amount))
                return;

            // The request is built inside the lambda, so it is only created after
            // SendToPaymentGateway has shown its loading dialog.
            await SendToPaymentGateway(() =>
            {
                var returnURIs = new ReturnURI { successURI = Settings.topupNewCardReturnUri };
                var request = new TopupNewCardRequest
                {
                    paymentRequestDetails = new PaymentRequestDetails(amount, returnURIs),
                    returnURIs = returnURIs
                };
                return RestService.Shared.Topup_TopupNewCard(request);
            });
        }

        async Task TopupStoredCard()
        {
            if (!IsValidAmount(out decimal amount))
                return;

            await SendAndShowStatus("Processing Payment", MaskType.Gradient, () => RestService.Shared.Topup_TopupStoredCard(new TopupStoredCardRequest("", storedCardID, amount)));
        }

        /// <summary>
        /// Subscribes before calling Payment, and each handler removes both subscriptions, as in
        /// ParkVehicleTwoViewModel.
        /// </summary>
        public void ProcessGooglePayApplePay()
        {
            // The success handler captures this amount, so the charge uses the validated value
            // even if SelectedAmount changes before the token arrives.
            if (!IsValidAmount(out decimal amount))
                return;

            MessagingCenter.Subscribe<object, string>(this, "Pay_Success", async (sender, arg) =>
            {
                PayUnsubscribe();
                await PaySuccess(arg, amount);
            });
            MessagingCenter.Subscribe<object, string>(this, "Pay_Error", (sender, arg) =>
            {
                PayUnsubscribe();
                UserDialogs.Instance.Alert(arg);
            });

            // totalPrice comes from decimal.ToString in the current culture, and the currency is
            // fixed to EUR.
            var setting = new ApplePayGooglePaySetting()
            {
                terminalID = Settings.googlePayTerminalID,
                merchantIdentifier = Settings.appleMerchantIdentifierLive,
                productTitle = "Topup",
                totalPrice = amount.ToString(),
                currencyCode = "EUR"
            };
            DependencyService.Get<IApplePayGooglePayService>().Payment(setting);
        }

        void PayUnsubscribe()
        {
            // Both are removed so that, after one outcome, the other handler can no longer fire
            // for this payment.
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Success");
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Error");
        }

        async Task PaySuccess(string paymentToken, decimal amount)
        {
            // A missing token stops here before any server call.
            if (string.IsNullOrEmpty(paymentToken))
            {
                UserDialogs.Instance.Alert("Payment token not provided");
                return;
            }

            await SendAndShowStatus("Processing Payment", MaskType.Gradient,
                () => RestService.Shared.Topup_GooglePayApplePay(new TopupAccountGoogleApplePaymentRequest { paymentToken = paymentToken, amount = amount }));
        }
    }
}
