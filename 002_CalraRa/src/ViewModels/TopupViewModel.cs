using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Interfaces;
using CalraRa.Models;
using CalraRa.Models.GooglePayApplePay;
using CalraRa.Pages;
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
        public ObservableRangeCollection<CustomPaymentOption> CustomPaymentOptionsCollection { get; set; } = new ObservableRangeCollection<CustomPaymentOption>();

        TopupAmounts amounts = new TopupAmounts();
        int storedCardID;

        string minText = "";
        public string MinText
        {
            get => minText;
            set => SetProperty(ref minText, value);
        }

        string selectedAmount = "";
        public string SelectedAmount
        {
            get => selectedAmount;
            set => SetProperty(ref selectedAmount, value);
        }

        public ICommand NewCardCommand => new Command(async () => await TopupNewCard());
        public ICommand StoredCardCommand => new Command(async () => await TopupStoredCard());
        public ICommand TermsConditionsCommand => new Command(async () => await ShowTermsAndConditions());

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
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                    return;
                }
                amounts = response.topUpAmounts;
                MinText = $"Minimum topup amount is {CurrencyFormatter.OutputToCurrency(amounts.minimum)}, maximum is {CurrencyFormatter.OutputToCurrency(amounts.maximum)}";

                List<CustomPaymentOption> items = new List<CustomPaymentOption>();

                // Only the first stored card is offered, as on the payment details page.
                var cards = await RestService.Shared.Payment_GetStoredCards();
                if (cards.status.success && cards.storedCards.Count > 0)
                {
                    storedCardID = cards.storedCards[0].storedCardID;
                    items.Add(new CustomPaymentOption { title = "Stored Card", subtitle = cards.storedCards[0].cardMask, paymentTypeID = 2, image = "card", type = CustomPaymentOptionType.StoredCard });
                }

                items.Add(new CustomPaymentOption { title = "New Card", subtitle = "Topup with a new card", paymentTypeID = 3, image = "card", type = CustomPaymentOptionType.NewCard });

                if (Device.RuntimePlatform == Device.Android)
                    items.Add(new CustomPaymentOption { title = "Google Pay", subtitle = "Topup using Google Pay", paymentTypeID = 4, image = "googlepay", type = CustomPaymentOptionType.GooglePay });
                else if (Device.RuntimePlatform == Device.iOS)
                    items.Add(new CustomPaymentOption { title = "Apple Pay", subtitle = "Topup using Apple Pay", paymentTypeID = 5, image = "applepay", type = CustomPaymentOptionType.ApplePay });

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

            try
            {
                UserDialogs.Instance.ShowLoading("Re-directing to secure payment", MaskType.Clear);

                var returnURIs = new ReturnURI { successURI = Settings.topupNewCardReturnUri };
                var request = new TopupNewCardRequest
                {
                    paymentRequestDetails = new PaymentRequestDetails(amount, returnURIs),
                    returnURIs = returnURIs
                };

                var response = await RestService.Shared.Topup_TopupNewCard(request);
                if (response.status.success)
                    await Navigation.PushAsync(new PaymentGatewayPage(response.paymentHandlingRedirectURI, "Secure Payment"));
                else
                    UserDialogs.Instance.Alert(response.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task TopupStoredCard()
        {
            if (!IsValidAmount(out decimal amount))
                return;

            try
            {
                UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient);

                var response = await RestService.Shared.Topup_TopupStoredCard(new TopupStoredCardRequest("", storedCardID, amount));
                if (response.success)
                    await Navigation.PushAsync(new StatusPage(response.response));
                else
                    UserDialogs.Instance.Alert(response.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Subscribes before calling Payment, and each handler removes both subscriptions, as in
        /// ParkVehicleTwoViewModel.
        /// </summary>
        public void ProcessGooglePayApplePay()
        {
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
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Success");
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Error");
        }

        async Task PaySuccess(string paymentToken, decimal amount)
        {
            if (string.IsNullOrEmpty(paymentToken))
            {
                UserDialogs.Instance.Alert("Payment token not provided");
                return;
            }

            try
            {
                UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient);

                var request = new TopupAccountGoogleApplePaymentRequest { paymentToken = paymentToken, amount = amount };
                var response = await RestService.Shared.Topup_GooglePayApplePay(request);
                if (response.success)
                    await Navigation.PushAsync(new StatusPage(response.response));
                else
                    UserDialogs.Instance.Alert(response.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task ShowTermsAndConditions()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await RestService.Shared.Customer_GetRegisterTermsAndConditions();
                if (response.status.success)
                    await Navigation.PushModalAsync(new CustomNavigationPage(new TermsAndConditionsPage(response.text)));
                else
                    UserDialogs.Instance.Alert(response.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
