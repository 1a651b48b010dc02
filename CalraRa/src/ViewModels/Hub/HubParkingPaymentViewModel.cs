/*
 * Lets the user pay for a hub parking session from stored wallet credit. The constructor keeps the
 * merchant, zone, price, vehicle registration, duration and currency chosen earlier. It also wires
 * the pay command and fills the payment option list with a single wallet entry. When the command
 * runs, the user must confirm in a dialog before PayStoredCredit builds a completion request from
 * the kept selections and sends it through the shared REST service. A successful status opens the
 * success page modally; otherwise the response text is shown as an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.Models.Payment;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Acr.UserDialogs;
using UserDialogs = Acr.UserDialogs.UserDialogs;
using CalraRa.Shared.HubModels.Request;
using CalraRa.Shared.HubModels.Response;
using CalraRa.HubModels.Request;
using CalraRa.Pages;

namespace CalraRa.ViewModels.Hub
{
    public class HubParkingPaymentViewModel : ViewModelBase
    {
        #region Properties
        public HubMerchant selectedHubMerchant { get; set; }
        public HubZone selectedHubZone { get; set; }
        public HubParkingPrice selectedParkingPrice { get; set; }
        public HubCurrency selectedCurrency { get; set; }
        public string selectedVrn { get; set; }
        public string selectedParkingDurationType { get; set; }
        public int selectedParkingDuration { get; set; }
        #endregion

        #region ICommands
        public ICommand PayStoredCreditCommand { get; set; }
        #endregion

        #region MvvmObservables
        public ObservableRangeCollection<CustomPaymentOption> CustomPaymentOptionsCollection { get; set; } = new ObservableRangeCollection<CustomPaymentOption>();
        #endregion

        public HubParkingPaymentViewModel(INavigation navigation, HubMerchant hubMerchant, HubZone hubZone, HubParkingPrice hubParkingPrice, string vrn, int parkingDuration, string durationType, HubCurrency currency) : base(navigation)
        {
            selectedHubMerchant = hubMerchant;
            selectedHubZone = hubZone;
            selectedParkingPrice = hubParkingPrice;
            selectedVrn = vrn;
            selectedParkingDuration = parkingDuration;
            selectedParkingDurationType = durationType;
            selectedCurrency = currency;

            // The command wraps the confirmation helper rather than PayStoredCredit itself, so no
            // payment request is sent until the user answers Yes.
            PayStoredCreditCommand = new AsyncCommand(PayStoredCredit_Helper);

            PopulatePaymentOptions();
        }

        /// <summary>
        /// Builds the options in a local list and swaps them into the observable collection with
        /// ReplaceRange, which replaces any existing entries, so calling this again does not
        /// duplicate the wallet option.
        /// </summary>
        public void PopulatePaymentOptions()
        {
            //create a list of payment methods
            List<CustomPaymentOption> items = new List<CustomPaymentOption>();

            CustomPaymentOption paymentOption = new CustomPaymentOption();

            //wallet
            paymentOption = new CustomPaymentOption();
            paymentOption.title = "Wallet";
            paymentOption.subtitle = "Pay using funds from wallet";
            // paymentTypeID holds the enum's integer value, so consumers compare it against
            // CustomPaymentOptionType cast to int.
            paymentOption.paymentTypeID = (int)CustomPaymentOptionType.StoredCredit;
            paymentOption.image = "wallet";
            items.Add(paymentOption);

            //Adding to ObservableRangeCollection
            CustomPaymentOptionsCollection.ReplaceRange(items);
        }


        private async Task PayStoredCredit_Helper()
        {
            string body = string.Format("I confirm my details are correct and I wish to pay for parking.", new object[] { });
            // ConfirmAsync yields false when No is chosen; returning here leaves everything
            // untouched and no loading indicator is ever shown.
            if (!await UserDialogs.Instance.ConfirmAsync(body, "Confirm Parking?", "Yes", "No", null))
            {
                return;
            }

            await PayStoredCredit();
        }

        private async Task PayStoredCredit()
        {
            try
            {
                // The finally block hides this indicator on every exit path: after the success
                // page is pushed, after the failure alert, and after an exception.
                UserDialogs.Instance.ShowLoading("Processing...", MaskType.Clear);

                // The inner request identifies the chosen price by its reference and the vehicle
                // by its registration, with a fixed text as the external reference.
                HubParkEventCompleteRequest hubRequest = new HubParkEventCompleteRequest
                {
                    eventPriceReference = selectedParkingPrice.eventPriceReference,
                    externalEventReference = "Parked Via CalraRa App",
                    vrn = selectedVrn
                };


                // The outer request wraps that with the duration in minutes, the merchant, the
                // zone and the price amount, all taken from the values stored by the constructor.
                ParkHubStoredCreditRequest request = new ParkHubStoredCreditRequest
                {
                    hubParkingInfo = hubRequest,
                    durationMinutes = selectedParkingDuration,
                    hubMerchant = selectedHubMerchant,
                    hubZone = selectedHubZone,
                    hubPrice = selectedParkingPrice.price
                    
                };

                HubParkEventCompleteResponse response = await RestService.Shared.Parking_Event_Complete_StoredCredit(request);

                // status.response supplies the message in both branches: it is passed to the
                // success page on success and shown as the alert text on failure.
                if (response.status.success)
                {
                    var page = new HubParkingSuccessPage(response.status.response, "");
                    await Navigation.PushModalAsync(page);
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception ex)
            {
                // Any exception from building or sending the request, or from reading the
                // response, is handed to CrashError instead of being shown as an alert here.
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
