/*
 * Runs the summary-and-pay step of parking an additional vehicle. The page fills the public
 * properties, and PayCommand drives PayAndPark. That method disables the command and warns if the
 * vehicle already has parking in the chosen zone. It then asks for confirmation, saves the
 * registration as a vehicle first when friendID is -1, and routes by paymentTypeID to wallet,
 * stored card, new card or the platform wallet service. Every path builds its park details through
 * ReturnParkRequestClass, so zone, durationValue and friendID must be set beforehand. Google Pay
 * and Apple Pay finish asynchronously through MessagingCenter messages, which
 * ParkVehicleGoogleApplePay turns into a server park request.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Interfaces;
using CalraRa.Models;
using CalraRa.Models.GooglePayApplePay;
using CalraRa.Models.Parking.Request;
using CalraRa.Pages;
using CalraRa.RequestModels;
using CalraRa.ResponseModels;
using CalraRa.Shared.Models.Payment;
using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Shared.Models.VehicleManagement.Request;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace CalraRa.ViewModels
{
    public class ParkVehicleTwoViewModel : ViewModelBase
    {
        /// <summary>
        /// Platform wallet service resolved in the constructor; it is used only to start the Google
        /// Pay or Apple Pay sheet.
        /// </summary>
        private IApplePayGooglePayService _payService;

        //Zone picked by the user
        public ZoneExtendedDetails zone { get; set; }
        public bool HasDurations { get; set; }
        public string durationName { get; set; }
        public string durationValue { get; set; }
        public string vehicleRegistration { get; set; }
        public bool smsExpiry { get; set; }
        public string mobileNumber { get; set; }
        /// <summary>
        /// Set to -1 when the registration is not yet saved on the account; PayAndPark then adds it
        /// and stores the returned id, which every park request sends.
        /// </summary>
        public int friendID { get; set; }
        /// <summary>
        /// Only read by the Google Pay and Apple Pay path, where it becomes the sheet's total; the
        /// other payment types send no amount from here.
        /// </summary>
        public decimal price { get; set; }
        public int storedCardID { get; set; }
        /// <summary>
        /// Holds a CustomPaymentOptionType value cast to int; both PayAndPark and
        /// PaymentTypeSelected switch on it, and an unmatched value does nothing in either.
        /// </summary>
        public int paymentTypeID { get; set; }
        public string paymentType { get; set; }

        public ICommand PayCommand { get; private set; }
        /// <summary>
        /// Backs PayCommand's can-execute check; only CanPay changes it.
        /// </summary>
        private bool canExecute = true;

        public ParkVehicleTwoViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Summary Payment";
            PayCommand = new Command(async () => await PayAndPark(), () => canExecute);
            _payService = DependencyService.Get<IApplePayGooglePayService>();
        }

        /// <summary>
        /// Sets the can-execute flag and raises ChangeCanExecute so a bound button enables or
        /// disables at once; it is turned off at the start of PayAndPark to stop double taps.
        /// </summary>
        void CanPay(bool value)
        {
            canExecute = value;
            ((Command)PayCommand).ChangeCanExecute();
        }

        async Task PayAndPark()
        {
            CanPay(false);

            //* Current Parking overwrite code *//
            bool confirmParkingOverride = true;
            // If the status call reports failure, the duplicate check is skipped and
            // confirmParkingOverride stays true, so payment still goes on to the normal
            // confirmation.
            var parkingStatus = await GetParkingStatus();
            if (parkingStatus.status.success)
            {
                // Matches a parked entry in the same zone whose reference contains the
                // registration, ignoring case, so 'ab12cde' matches a reference of 'AB12CDE'.
                var alreadyParked = parkingStatus.parked.Where(item => item.userReference.ToLowerInvariant().Contains(vehicleRegistration.ToLowerInvariant())
                && item.zoneID.Equals(zone.zone.zoneID)).FirstOrDefault();
                if (alreadyParked != null)
                {
                    confirmParkingOverride = await ConfirmPayment("Currently Parked", $"This vehicle is already parked in zone ({alreadyParked.zoneName}) and expires at ({alreadyParked.expiryTime}).\n\nDo you wish to proceed and create a new parking event?");
                }
            }
            //* end *//

            if (!confirmParkingOverride)
            {
                CanPay(true);
                return;
            }

            // Passing "default" makes ConfirmPayment substitute its registration confirmation
            // text.
            var confirmed = await ConfirmPayment("Confirm Payment", "default");
            if (!confirmed)
            {
                CanPay(true);
                return;
            }

            //Need to add vehicle as a friend if friendID = -1
            if (friendID == -1)
            {
                // This must run before payment, because ReturnParkRequestClass sends friendID. A
                // refusal that still gives the id (a registration already held) goes on; without an
                // id the payment stops and friendID stays -1, so the next tap adds it again.
                var id = await AddVehicleAsFriend();
                if (id == 0)
                {
                    CanPay(true);
                    return;
                }
                friendID = id;
            }

            // Each case hands off to one payment route; an unknown value falls through to
            // CanPay(true) with nothing paid.
            switch (paymentTypeID)
            {
                case (int)CustomPaymentOptionType.StoredCredit:
                    await Pay_StoredCredit();
                    break;
                case (int)CustomPaymentOptionType.StoredCard:
                    await Pay_StoredCard();
                    break;
                case (int)CustomPaymentOptionType.NewCard:
                    await Pay_NewCard();
                    break;
                case (int)CustomPaymentOptionType.GooglePay:
                    // Returns as soon as the platform sheet is started, so the CanPay(true) below
                    // runs before the user finishes; the outcome arrives later through
                    // MessagingCenter.
                    ProcessGooglePayApplePay();
                    break;
                case (int)CustomPaymentOptionType.ApplePay:
                    ProcessGooglePayApplePay();
                    break;
            }

            CanPay(true);
        }

        async Task Pay_StoredCredit()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient);
                // Wallet payment sends the bare park details; no card or amount is attached.
                var request = ReturnParkRequestClass();

                var response = await RestService.Shared.AdditionalVehicle_Park_StoredCredit(request);
                if (response.success)
                {
                    var responsePage = new StatusPage(response.response);
                    await Navigation.PushAsync(responsePage);
                }
                else
                {
                    UserDialogs.Instance.Alert(response.response);
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                // CanPay only sets the flag, so calling it here and again in PayAndPark leaves the
                // same state.
                CanPay(true);
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task Pay_StoredCard()
        {
            Debug.WriteLine("Pay_StoredCard");

            try
            {
                UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient);

                // The stored card id wraps the shared park details built by
                // ReturnParkRequestClass.
                var request = new ParkAdditionalVehicleStoredCardRequest();
                request.storedCardID = storedCardID;
                request.details = ReturnParkRequestClass();

                var response = await RestService.Shared.AdditionalVehicle_Park_StoredCard(request);
                if (response.success)
                {
                    var responsePage = new StatusPage(response.response);
                    await Navigation.PushAsync(responsePage);
                }
                else
                {
                    UserDialogs.Instance.Alert(response.response);
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                CanPay(true);
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task Pay_NewCard()
        {
            Debug.WriteLine("Pay_NewCard");

            try
            {
                UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient);

                // The success return URI from Settings travels with the park details; on success
                // the server answers with a payment page address instead of a completed park.
                var returnURIs = new ReturnURI();
                returnURIs.successURI = Settings.parkNewCardReturnUri;

                var request = new ParkAdditionalVehicleNewCardRequest();
                request.returnURIs = returnURIs;
                request.details = ReturnParkRequestClass();

                var response = await RestService.Shared.AdditionalVehicle_Park_NewCard(request);
                if (response.status.success)
                {
                    // The gateway page handles card entry; no park result is shown from this
                    // method.
                    await Navigation.PushAsync(new PaymentGatewayPage(response.paymentHandlingRedirectURI, "Secure Payment"));
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                CanPay(true);
                UserDialogs.Instance.HideLoading();
            }
        }

        public void ProcessGooglePayApplePay()
        {
            // Both handlers are keyed on this instance, and each removes both subscriptions first,
            // so only the first message of one attempt is acted on and the next attempt subscribes
            // afresh.
            MessagingCenter.Subscribe<object, string>(this, "Pay_Success", async (sender, arg) =>
            {
                PaySuccessUnsubscribe();
                PayErrorUnsubscribe();
                await PaySuccess(arg);
            });
            MessagingCenter.Subscribe<object, string>(this, "Pay_Error", (sender, arg) =>
            {
                PaySuccessUnsubscribe();
                PayErrorUnsubscribe();
                var dialogConfig = new AlertConfig();
                dialogConfig.SetMessage(arg);
                UserDialogs.Instance.Alert(dialogConfig);
            });

            var setting = new ApplePayGooglePaySetting()
            {
                terminalID = "YOUR_TERMINAL_ID",
                merchantIdentifier = "YOUR_MERCHANT_IDENTIFIER",
                productTitle = "Parking - " + zone.zone.zoneName,
                totalPrice = price.ToString(),
                currencyCode = "EUR"
            };
            _payService.Payment(setting);
        }

        private async Task PaySuccess(string paymentToken)
        {
            Debug.WriteLine("PaySuccess");

            // An empty or null token is reported and no park request is sent.
            if (string.IsNullOrEmpty(paymentToken))
            {
                var dialogConfig = new AlertConfig();
                dialogConfig.SetMessage("Payment token not provided");
                UserDialogs.Instance.Alert(dialogConfig);
            }
            else
            {
                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
                await ParkVehicleGoogleApplePay(paymentToken);
            }
        }

        private void PaySuccessUnsubscribe()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Success");
        }

        private void PayErrorUnsubscribe()
        {
            MessagingCenter.Unsubscribe<object, string>(this, "Pay_Error");
        }

        async Task ParkVehicleGoogleApplePay(string paymentToken)
        {
            // Starts as an empty response so the variable is assigned even if the request throws.
            RCResponse parkVehicleResponse = new RCResponse();
            try
            {
                //* For queued alert dialog purposes
                Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.ShowLoading("Processing Payment", MaskType.Gradient));

                var request = new GooglePayApplePayParkRequest();
                request.details = ReturnParkRequestClass();
                request.paymentToken = paymentToken;

                parkVehicleResponse = await RestService.Shared.Parking_GoogleApplePay(request);
                if (parkVehicleResponse.success)
                {
                    var receiptResponse = parkVehicleResponse.response;
                    var message = "";
                    // Android gets the Google Pay wording and every other platform gets the Apple
                    // Pay wording.
                    if (Device.RuntimePlatform == Device.Android)
                        message = string.Format($"Payment with Google Pay was successful.\nCheck your email for your receipt.");
                    else
                        message = string.Format($"Payment with Apple Pay was successful.\nCheck your email for your receipt.");

                    var responsePage = new StatusPage(receiptResponse, message);
                    // Shown modally, unlike the other payment routes, which push the status page
                    // onto the stack.
                    await Navigation.PushModalAsync(responsePage);
                }
                else
                {
                    //Show an alert
                    UserDialogs.Instance.Alert(parkVehicleResponse.response);
                }
            }
            catch (Exception ex) { CrashError(ex); }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        /// <summary>
        /// Collects the fields every payment route shares. int.Parse throws on a null or
        /// non-numeric durationValue, and in each caller that exception lands in the catch and goes
        /// to CrashError. For example, durationValue "60" sends duration 60.
        /// </summary>
        ParkAdditionalVehicleRequest ReturnParkRequestClass()
        {
            Debug.WriteLine("ReturnParkRequestClass");

            ParkAdditionalVehicleRequest request = new ParkAdditionalVehicleRequest();
            request.friendID = friendID;
            request.duration = int.Parse(durationValue);
            request.requestSMS = smsExpiry;
            request.mobileNumber = mobileNumber;
            request.zoneID = zone.zone.zoneID;

            return request;
        }

        //Used for display in Summary page
        public void PaymentTypeSelected()
        {
            // Leaves paymentType unchanged for a value outside the five options.
            switch (paymentTypeID)
            {
                case (int)CustomPaymentOptionType.StoredCredit:
                    paymentType = "Wallet";
                    break;
                case (int)CustomPaymentOptionType.StoredCard:
                    paymentType = "One off stored card payment.";
                    break;
                case (int)CustomPaymentOptionType.NewCard:
                    paymentType = "One off new card payment.";
                    break;
                case (int)CustomPaymentOptionType.GooglePay:
                    paymentType = "Google Pay";
                    break;
                case (int)CustomPaymentOptionType.ApplePay:
                    paymentType = "Apple Pay";
                    break;
                default:
                    break;
            }
        }

        async Task<int> AddVehicleAsFriend()
        {
            // The registration is uppercased and trimmed at the ends, so ' ab12 cde ' is sent as
            // 'AB12 CDE'; the label is left empty.
            var request = new AddVehicleRequest()
            {
                label = "",
                vrn = vehicleRegistration.ToUpper().Trim()
            };

            var response = await RestService.Shared.AdditionalVehicle_Add(request);
            // No id means the vehicle was not added; the server's reason is shown.
            if (response.friendID == 0)
                UserDialogs.Instance.Alert(response.status.response);
            return response.friendID;
        }

        /// <summary>
        /// msg must not be null because it is lowered before comparison; any casing of 'default'
        /// selects the built-in text. Returns true only when the user taps Confirm.
        /// </summary>
        public async Task<bool> ConfirmPayment(string title, string msg)
        {
            //Show Alert
            var message = "";

            //Default message if not specified
            if (msg.ToLowerInvariant().Equals($"default"))
                message = string.Format($"I confirm the vehicle registration ({vehicleRegistration}) is correct and I wish to pay for this vehicle.");
            else
                message = msg;
            return await UserDialogs.Instance.ConfirmAsync(message, title, "Confirm", "Cancel");
        }

        async Task<ParkingStatusResponse> GetParkingStatus()
        {
            // A fresh ParkingStatusViewModel is created on each call just to reuse its status
            // request.
            var psvm = new ViewModels.Parking.ParkingStatusViewModel();
            return await psvm.GetParkingStatus();
        }
    }
}
