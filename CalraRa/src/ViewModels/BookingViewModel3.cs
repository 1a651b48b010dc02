/*
 * Drives the last step of booking an already confirmed reservation. It loads the user's contact
 * details, their first stored card and whether stored credit is offered for the area. It then pays
 * by new card, stored card or stored credit. OnPageLoadCommand must run first so that
 * ContactDetails, StoredCard and ShowStoredCredit hold real data from the other view models and
 * the REST service. Each payment path checks the contact fields and the terms agreement through
 * IsValid. The two card paths also ask the user to confirm and clear ButtonEnabled while they run,
 * and stored credit toggles its command's CanExecute instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.Pages;
using CalraRa.Shared.Models.Payment;
using CalraRa.Shared.Models.Reservation.Request;
using Xamarin.Forms;
using StoredCard = CalraRa.Models.StoredCard;

namespace CalraRa.ViewModels
{
    public class BookingViewModel3 : ViewModelBase
    {
        /// <summary>
        /// Replaced by the constructor argument. Its termsAndConditions text feeds the terms page,
        /// and its area.areaID is matched against the stored credit area list.
        /// </summary>
        AreaDetails details = new AreaDetails();
        int areaID;
        string totalPrice = "";

        /// <summary>
        /// Reservation confirmed in an earlier step. Every payment request and the result page
        /// refer to it.
        /// </summary>
        long confirmedReservationID;

        ContactDetails contactDetails = new ContactDetails();

        /// <summary>
        /// Read by the CanExecute delegate of StoredCreditCommand. CanPayStoredCredit changes it
        /// and raises ChangeCanExecute so bound controls re-query it.
        /// </summary>
        bool canExecute = true;

        bool showStoredCredit = false;

        string marketingMsg = "I would like to receive notifications about Offers and Promotions";

        bool acceptsMarketing = false;

        /// <summary>
        /// Starts as an empty card, not null, so storedCardID can be read even when GetStoredCards
        /// finds nothing. HasStoredCard tells whether it holds a real card.
        /// </summary>
        StoredCard storedCard = new StoredCard();

        bool hasStoredCard = false;

        bool agreeTerms = false;

        /// <summary>
        /// Cleared while a card payment runs and set back on every exit path: validation failure,
        /// cancelled confirmation, success, failure or exception.
        /// </summary>
        bool buttonEnabled = true;


        public string TotalPrice
        {
            get { return totalPrice; }
            set
            {
                SetProperty(ref totalPrice, value);
            }
        }

        public bool ShowStoredCredit
        {
            get { return showStoredCredit; }
            set
            {
                SetProperty(ref showStoredCredit, value);
            }
        }

        public ContactDetails ContactDetails
        {
            get { return contactDetails; }
            set
            {
                SetProperty(ref contactDetails, value);
            }
        }

        public string MarketingMsg
        {
            get { return marketingMsg; }
            set
            {
                SetProperty(ref marketingMsg, value);
            }
        }

        public bool AcceptsMarketing
        {
            get { return acceptsMarketing; }
            set
            {
                SetProperty(ref acceptsMarketing, value);
            }
        }

        public StoredCard StoredCard
        {
            get { return storedCard; }
            set
            {
                SetProperty(ref storedCard, value);
            }
        }

        public bool HasStoredCard
        {
            get { return hasStoredCard; }
            set
            {
                SetProperty(ref hasStoredCard, value);
            }
        }

        public bool AgreeTerms
        {
            get { return agreeTerms; }
            set
            {
                SetProperty(ref agreeTerms, value);
            }
        }

        /// <summary>
        /// Has no change notification. It is sent as the vehicle registration in all three payment
        /// requests.
        /// </summary>
        public string VehicleRegistration { get; set; }

        public bool ButtonEnabled
        {
            get { return buttonEnabled; }
            set
            {
                SetProperty(ref buttonEnabled, value);
            }
        }

        /// <summary>
        /// Each read of this and the next four command properties builds a new Command, so they
        /// carry no CanExecute state.
        /// </summary>
        public ICommand OnPageLoadCommand
        {
            get { return new Command(async () => await OnPageLoad() ); }
        }

        public ICommand TermsAndConditionsCommand
        {
            get { return new Command( async() => await ShowTermsAndConditions()); }
        }

        public ICommand GetAccountDetailsCommand
        {
            get { return new Command(async () => await GetAccountDetails()); }
        }

        public ICommand GetStoredCardsCommand
        {
            get { return new Command(async () => await GetStoredCards()); }
        }

        public ICommand NewCardCommand
        {
            get { return new Command(async () => await Payment_NewCard()); }
        }

        public ICommand StoredCardCommand
        {
            get { return new Command(async () => await Payment_StoredCard()); }
        }

        /// <summary>
        /// Created once in the constructor because CanPayStoredCredit casts this instance to
        /// Command and calls ChangeCanExecute on it.
        /// </summary>
        public ICommand StoredCreditCommand { get; private set; }
        

        public BookingViewModel3(INavigation navigation, long _confimredReservationID, decimal _totalPrice, int _areaID, AreaDetails _details, string _currencySymbol) : base(navigation)
        {
            confirmedReservationID = _confimredReservationID;
            areaID = _areaID;
            details = _details;
            // With symbol "€" and 12.5 this gives "€ 12.50". With 0.5 it gives "€ .50", because
            // the '#' places drop a leading zero.
            TotalPrice = _currencySymbol + " " + _totalPrice.ToString("##.00");
            Title = "Booking 3/3";
            // canExecute starts true, so stored credit stays available until ValidateStoredCredit
            // disables it.
            StoredCreditCommand = new Command(async () => await ValidateStoredCredit(), () => canExecute);
        }

        /// <summary>
        /// Loads the three sets of data one after another. Only GetStoredCreditAreas catches its
        /// own exceptions; one thrown by the other two leaves this method before IsBusy is reset.
        /// </summary>
        async Task OnPageLoad()
        {
            IsBusy = true;
            await GetAccountDetails();
            await GetStoredCards();
            await GetStoredCreditAreas();
            IsBusy = false;
        }

        async Task ShowTermsAndConditions()
        {
            try
            {
                // Does nothing when the area has no terms text.
                if(!string.IsNullOrEmpty(details.termsAndConditions))
                {
                    await Navigation.PushModalAsync(new NavigationPage(new TermsAndConditionsPage(details.termsAndConditions))
                    {
                        BarTextColor = Color.White
                    });
                }
            }

            catch (Exception ex)
            { CrashError(ex); }
        }

        /// <summary>
        /// Reuses AccountDetailsViewModel to fetch the details. It copies them only when they are
        /// non-null, so otherwise the empty ContactDetails from the field stays in place.
        /// </summary>
        async Task GetAccountDetails()
        {
            AccountDetailsViewModel vm = new AccountDetailsViewModel();
            await vm.GetAccountDetails();
            if (vm.ContactDetails != null)
            {
                ContactDetails = vm.ContactDetails;
            }
        }

        async Task GetStoredCards()
        {
            PaymentDetailsViewModel vm = new PaymentDetailsViewModel();
            await vm.GetStoredCards();
            // Only the first stored card is offered. With no cards, StoredCard stays the empty
            // placeholder and HasStoredCard stays false.
            if(vm.StoredCardResponse.storedCards.Count > 0)
            {
                StoredCard = vm.StoredCardResponse.storedCards[0];
                HasStoredCard = true;
            }
        }

        async Task GetStoredCreditAreas()
        {
            try
            {
                ReservationStoredCreditAreaListRequest req = new ReservationStoredCreditAreaListRequest() { userReference = Settings.UserAuthenticationToken };
                var response = await RestService.Shared.Reservation_StoredCreditAreaList(req);
                if(response.status.success)
                {
                    // Stored credit is shown only when the call succeeds and lists this area's
                    // areaID. Otherwise ShowStoredCredit keeps its default of false.
                    if(response.areas.Any(val => val.area.areaID.Equals(details.area.areaID)))
                    {
                        ShowStoredCredit = true;
                    }
                }
            }

            catch (Exception ex)
            { CrashError(ex); }
        }

        /// <summary>
        /// Process:
        /// (1) Retreive user bookings contact details and send them with the new card request
        /// (2) Call reservation_payment_new_card
        /// (3) If result is successful - Update contact details i.e. FirstName, Lastname and Phone number, and navigate to PaymentGatewayPage to enter payment details
        /// (4) If it is not - show a popup with the error message
        /// </summary>
        public async Task Payment_NewCard()
        {
            // Cleared before validation and the confirm dialog, so the button is off while the
            // dialog is open. Each early return turns it back on.
            ButtonEnabled = false;
            if (!IsValid())
            {
                ButtonEnabled = true;
                return;
            }
            if (!await ConfirmPayment())
            {
                ButtonEnabled = true;
                return;
            }
            try
            {
                UserDialogs.Instance.ShowLoading();
                ReservationDetails reservationDetails = new ReservationDetails(string.Empty, true, acceptsMarketing, confirmedReservationID, contactDetails);
                ReturnURI pageReturnDetails = new ReturnURI()
                {
                    successURI = "https://payment/reservationbooking_success"
                };
                ReservationPaymentNewCardRequest request = new ReservationPaymentNewCardRequest(Settings.UserAuthenticationToken, VehicleRegistration,
                                                            reservationDetails, pageReturnDetails);
                var response = await RestService.Shared.Reservation_Payment_NewCard(request);
                if (response.status.success)
                {
                    Settings.AreaID = areaID;
                    // Contact details typed on this page are saved to the account only after the
                    // service accepts the payment request.
                    await UpdateContactDetails();
                    // Card details are entered on the gateway page at the redirect URI the service
                    // returned.
                    await Navigation.PushAsync(new PaymentGatewayPage(response.paymentHandlingRedirectURI, confirmedReservationID, "Secure Payment"));
                }
                else
                {
                    // The user stays on this page and sees the service's own failure text.
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }

            catch (Exception ex)
            {
                CrashError(ex);
            }

            finally
            {
                // Runs after success, failure and exception alike, so the loading overlay and the
                // button are restored either way.
                UserDialogs.Instance.HideLoading();
                ButtonEnabled = true;
            }
        }

        /// <summary>
        /// Process:
        /// (1) Show Popup confirmation
        /// (2) Confirm decision has been made
        /// (3) Retreive user bookings contact details and send them with the stored card request
        /// (4) Call reservation_payment_stored_card
        /// (5) On response, update contact details and handle response.
        /// </summary>
        async Task Payment_StoredCard()
        {
            ButtonEnabled = false;

            if (!IsValid())
            {
                ButtonEnabled = true;
                return;
            }
            if(!await ConfirmPayment())
            {
                ButtonEnabled = true;
                return;
            }
            try
            {
                UserDialogs.Instance.ShowLoading("Please wait..Processing Payment");
                ReservationDetails reservationDetails = new ReservationDetails(string.Empty, true, acceptsMarketing, confirmedReservationID, contactDetails);
                ReservationPaymentStoredCardRequest req = new ReservationPaymentStoredCardRequest(Settings.UserAuthenticationToken, VehicleRegistration,
                                                                                                    storedCard.storedCardID, reservationDetails);
                var response = await RestService.Shared.Reservation_Payment_StoredCard(req);
                // This response exposes success and response directly, while the new-card response
                // wraps them in status.
                if (response.success)
                {
                    Settings.AreaID = areaID;
                    await UpdateContactDetails();
                    // Unlike the new-card path, no gateway page follows. The reservation detail
                    // page opens as a modal.
                    await Navigation.PushModalAsync(new NavigationPage(new ReservationDetailPage(confirmedReservationID, false, "Pre-Booking Detail")));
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
                UserDialogs.Instance.HideLoading();
                ButtonEnabled = true;
            }
        }

        /// <summary>
        /// Sets the flag behind the CanExecute of StoredCreditCommand and notifies bound controls.
        /// </summary>
        void CanPayStoredCredit(bool value)
        {
            canExecute = value;
            ((Command)StoredCreditCommand).ChangeCanExecute();
        }

        public async Task ValidateStoredCredit()
        {
            // A validation failure returns before the command is disabled, so it stays usable. No
            // confirmation dialog is shown on this path.
            if (!IsValid())
                return;

            // Disabled before the await so bound controls turn off while the payment runs. The
            // finally block of Payment_StoredCredit enables it again.
            CanPayStoredCredit(false);
            await Payment_StoredCredit();
        }

        async Task Payment_StoredCredit()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Please wait..Processing Payment");
                // Set by property name here: terms accepted, the user's marketing choice, an empty
                // agent ID, and the contact details as the delivery address.
                ReservationDetails reservationDetails = new ReservationDetails()
                {
                    acceptsAreaTermsAndConditions = true,
                    acceptsMarketing = acceptsMarketing,
                    agentID = string.Empty,
                    confirmedReservationID = confirmedReservationID,
                    deliveryAddress = contactDetails,
                };
                var req = new ReservationPaymentStoredCreditRequest()
                {
                    reservationDetails = reservationDetails,
                    userReference = Settings.UserAuthenticationToken,
                    vrn = VehicleRegistration,
                };
                var response = await RestService.Shared.Reservation_Payment_StoredCredit(req);
                if (response.success)
                {
                    // Unlike the card paths, success neither saves Settings.AreaID nor updates the
                    // contact details.
                    await Navigation.PushModalAsync(new NavigationPage(new ReservationDetailPage(confirmedReservationID, false, "Pre-Booking Detail")));
                }

                else
                {
                    UserDialogs.Instance.Alert(response.response);
                }
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            {
                UserDialogs.Instance.HideLoading();
                CanPayStoredCredit(true);
            }
        }

        public async Task<bool> ConfirmPayment()
        {
            string msg = $"Are you sure you wish to proceed with payment?";
            // Returns false when the user cancels, and both card paths then stop before any
            // request is sent.
            return await UserDialogs.Instance.ConfirmAsync(msg, "Payment");
        }

        /// <summary>
        /// Hands the current ContactDetails to a new AccountDetailsViewModel, which saves them to
        /// the account.
        /// </summary>
        async Task UpdateContactDetails()
        {
            AccountDetailsViewModel vm = new AccountDetailsViewModel()
            {
                ContactDetails = this.ContactDetails
            };
            await vm.UpdateCustomerDetailsInBackground();
        }

        /// <summary>
        /// Checks the fields in a fixed order and reports only the first problem. Null and empty
        /// count alike. For example, with both names empty the user sees only "first name is
        /// required".
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(ContactDetails.firstName))
            {
                ShowTimedPopupError("first name is required");
                return false;
            }
            if (string.IsNullOrEmpty(ContactDetails.lastName))
            {
                ShowTimedPopupError("last name is required");
                return false;
            }

            if (string.IsNullOrEmpty(ContactDetails.email))
            {
                ShowTimedPopupError("email is required");
                return false;
            }

            if (string.IsNullOrEmpty(ContactDetails.mobile))
            {
                ShowTimedPopupError("mobile is required");
                return false;
            }

            if (!agreeTerms)
            {
                ShowTimedPopupError("You must agree to the terms and conditions.");
                return false;
            }

            return true;

        }
    }
}
