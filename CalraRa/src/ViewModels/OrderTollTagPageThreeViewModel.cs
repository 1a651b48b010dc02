/*
 * The constructor keeps the choices from the earlier steps. Public ones are for the summary
 * display and private ones for the order. OnPageLoad builds the payment options: the wallet first,
 * only when the balance request succeeds, then the card options from
 * PaymentOptions.AddCardOptions, whose result is kept as storedCardID. Each pay command first
 * calls TryBuildOrder, which refuses until the terms are agreed. A new card goes through
 * SendToPaymentGateway with a success return address from Settings. A stored card or the wallet
 * goes through SendAndShowStatus under a gradient "Processing Payment" mask.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Models;
using CalraRa.RequestModels;
using CalraRa.Shared.Models.Payment;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Step 3 of ordering a toll tag: the summary, the order terms and the payment (new card,
    /// stored card or wallet) for one tag.
    /// </summary>
    public class OrderTollTagPageThreeViewModel : ViewModelBase
    {
        public string planName { get; }
        public string vehicleRegistration { get; }
        public string vehicleClassName { get; }
        public bool isOffStreetParking { get; }
        public bool isEV { get; }

        readonly int planID;
        readonly int vehicleClassID;
        readonly ContactDetails contactDetails;
        /// <summary>
        /// Set by OnPageLoad. Until that has run it holds 0, and PayStoredCard sends that value.
        /// </summary>
        int storedCardID;

        bool agreeTerms;
        public bool AgreeTerms
        {
            get => agreeTerms;
            set => SetProperty(ref agreeTerms, value);
        }

        /// <summary>
        /// Filled in one ReplaceRange once all options are gathered, so the list changes once per
        /// load.
        /// </summary>
        public ObservableRangeCollection<CustomPaymentOption> CustomPaymentOptionsCollection { get; set; } = new ObservableRangeCollection<CustomPaymentOption>();

        public ICommand OnPageLoadCommand => new Command(async () => await OnPageLoad());
        public ICommand TermsAndConditionsCommand => new Command(async () => await ShowTerms(() => RestService.Shared.Tolling_GetTermsAndConditions()));
        public ICommand PayNewCardCommand => new Command(async () => await PayNewCard());
        public ICommand PayStoredCardCommand => new Command(async () => await PayStoredCard());
        public ICommand PayStoredCreditCommand => new Command(async () => await PayStoredCredit());

        public OrderTollTagPageThreeViewModel(INavigation navigation, string planName, int planID, ContactDetails contactDetails, string vehicleRegistration, int vehicleClassID, string vehicleClassName, bool isOffStreetParking, bool isEV, int accountPaymentTypeID) : base(navigation)
        {
            Title = "Order Summary";
            this.planName = planName;
            this.planID = planID;
            this.contactDetails = contactDetails;
            this.vehicleRegistration = vehicleRegistration;
            this.vehicleClassID = vehicleClassID;
            this.vehicleClassName = vehicleClassName;
            this.isOffStreetParking = isOffStreetParking;
            this.isEV = isEV;
        }

        async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;

                List<CustomPaymentOption> items = new List<CustomPaymentOption>();

                var balanceResponse = await RestService.Shared.Customer_GetCustomerBalance();
                // A failed balance request only omits the wallet option; the card options are
                // still offered.
                if (balanceResponse.status.success)
                    items.Add(new CustomPaymentOption { title = "Wallet", subtitle = $"Pay using funds from wallet ({CurrencyFormatter.OutputToCurrency(balanceResponse.balance.balance)})", paymentTypeID = (int)CustomPaymentOptionType.StoredCredit, image = "wallet", type = CustomPaymentOptionType.StoredCredit });

                // The text given here labels the new-card option, and the returned ID is the
                // stored card that PayStoredCard charges.
                storedCardID = await PaymentOptions.AddCardOptions(items, "Pay once with a new card");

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
        /// One tag for the vehicle given, delivered to the address from step 2. False (with a
        /// popup) while the terms are not agreed.
        /// </summary>
        bool TryBuildOrder(out TollTagOrderRequest order)
        {
            // Set to null first because an out parameter must be assigned on the refusal path as
            // well.
            order = null;
            if (!AgreeTerms)
            {
                ShowTimedPopupError("you must agree to the terms and conditions");
                return false;
            }

            // The order always holds exactly one vehicle, built from the registration and class
            // chosen earlier.
            var vehicles = new List<TollTagVehicleInfo> { new TollTagVehicleInfo { vrn = vehicleRegistration, vehicleClassID = vehicleClassID } };
            order = new TollTagOrderRequest(1, planID, AgreeTerms, vehicles, contactDetails);
            return true;
        }

        async Task PayNewCard()
        {
            if (!TryBuildOrder(out TollTagOrderRequest order))
                return;

            // The request is passed as a delegate, so SendToPaymentGateway decides when it is
            // sent. The successURI tells the gateway where to return after paying.
            await SendToPaymentGateway(() => RestService.Shared.Tolling_OrderTag_PayNewCard(new OrderTollTagPayNewCardRequest
            {
                agreeToTermsAndConditions = AgreeTerms,
                order = order,
                returnURIs = new ReturnURI { successURI = Settings.orderTollTagNewCardReturnURI }
            }));
        }

        async Task PayStoredCard()
        {
            if (!TryBuildOrder(out TollTagOrderRequest order))
                return;

            // Charges the stored card found by OnPageLoad, with the same order as the other two
            // payment paths.
            await SendAndShowStatus("Processing Payment", MaskType.Gradient,
                () => RestService.Shared.Tolling_OrderTag_PayStoredCard(new OrderTollTagPayStoredCard { agreeToTermsAndConditions = AgreeTerms, storedCardID = storedCardID, order = order }));
        }

        async Task PayStoredCredit()
        {
            if (!TryBuildOrder(out TollTagOrderRequest order))
                return;

            // Pays from the wallet balance shown in the first payment option, with no card details
            // in the request.
            await SendAndShowStatus("Processing Payment", MaskType.Gradient,
                () => RestService.Shared.Tolling_OrderTag_PayStoredCredit(new OrderTollTagPayStoredCredit { agreeToTermsAndConditions = AgreeTerms, order = order }));
        }
    }
}
