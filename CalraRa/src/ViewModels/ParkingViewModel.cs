/*
 * Drives a parking screen for one zone: it keeps the chosen vehicle, duration, SMS expiry reminder
 * and price, then hands them to the next page. ApplyZoneLogic runs first. When the zone lists
 * durations it selects the first one, whose setter fetches the rate; otherwise the rate is fetched
 * with the initial duration value. Toggling the reminder adds or subtracts the zone's SMS cost on
 * the shown rate, and a newly fetched rate gets that cost added again while the reminder is on.
 * NextPage passes everything on to one of two pages, chosen by whether the zone accepts cards.
 */
using System;
using System.Threading.Tasks;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using Xamarin.Forms;
using MvvmHelpers.Commands;
using CalraRa.Shared;
using CalraRa.Pages.Parking;
using Acr.UserDialogs;
using System.Windows.Input;
using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Helpers;

namespace CalraRa.ViewModels
{
    public class ParkingViewModel : ViewModelBase
    {        
        /// <summary>
        /// Read by the ChangeVehicleCommand predicate. ChangeVehicle clears it while the vehicle
        /// page is being pushed and sets it again afterwards.
        /// </summary>
        private bool canExecute = true;
        private ZoneExtendedDetails zone = new ZoneExtendedDetails();
        /// <summary>
        /// Backs VehicleSelection, and NextPage reads vrn and id from it. Assigning this field
        /// directly raises no change notification; only the property does.
        /// </summary>
        public CustomParkVehicleSelection vehicleSelection = new CustomParkVehicleSelection();
        /// <summary>
        /// -1 means nothing is selected; GetVehicleRegistration sets 0 once it has built a
        /// selection.
        /// </summary>
        private int selectedVehicleIndex = -1;
        private string mobileNumber = "";
        bool hasDurations, showSms, smsExpiryReminder;       
        private int cityID { get; set; }
        /// <summary>
        /// Starting at -1 makes ApplyZoneLogic's SelectedIndex = 0 count as a change, so the setter
        /// runs and starts the rate lookup.
        /// </summary>
        private int selectedIndex = -1;
        private string selectedDurationText = "";
        /// <summary>
        /// Sent unchanged to the rate lookup when the zone has no durations.
        /// </summary>
        private string selectedDurationValue = "0";
        private string expiryReminderText = "";
        private decimal parkingRate;

        public ParkingViewModel()
            : base(null)
        {
            
        }

        /// <summary>
        /// Only this constructor creates ChangeVehicleCommand; the parameterless one leaves it
        /// null.
        /// </summary>
        public ParkingViewModel(INavigation navigation, ZoneExtendedDetails zone, int _cityID)
            : base(navigation)
        {
            Zone = zone;
            Title = "Park Vehicle";
            cityID = _cityID;
            ChangeVehicleCommand = new AsyncCommand(ChangeVehicle, (arg) => canExecute);

        }
       

        public ZoneExtendedDetails Zone
        {
            get { return zone; }
            set { SetProperty(ref zone, value); }
        }

        public CustomParkVehicleSelection VehicleSelection
        {
            get { return vehicleSelection; }
            set { SetProperty(ref vehicleSelection, value); }
        }

        public int SelectedVehicleIndex
        {
            get { return selectedVehicleIndex; }
            set
            {
                if (selectedVehicleIndex != value)
                {
                    selectedVehicleIndex = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Found registrations become the primary-vehicle selection with id -1. An empty
        /// registration leaves the current selection and index unchanged.
        /// </summary>
        public async Task GetVehicleRegistration()
        { 
            IsBusy = true;
            RegistrationViewModel vm = new RegistrationViewModel(Navigation);
            await vm.GetVehicleRegistration();
            if(!string.IsNullOrEmpty(vm.VehicleRegistration))
            {
                VehicleSelection = new CustomParkVehicleSelection()
                {
                    displayText = vm.VehicleRegistration + " - Primary Vehicle",
                    id = -1,
                    vrn = vm.VehicleRegistration
                };
                SelectedVehicleIndex = 0;
            }         
            IsBusy = false;
        }

        public bool HasDurations
        {
            get {return hasDurations;}
            set { SetProperty(ref hasDurations, value); }
        }
        public bool ShowSms
        {
            get { return showSms; }
            set { SetProperty(ref showSms, value); }
        }

        public string MobileNumber
        {
            get { return mobileNumber; }
            set { SetProperty(ref mobileNumber, value); }
        }
               

        public bool SMSExpiryReminder
        {
            get
            {
                return smsExpiryReminder;
            }
            set
            {
                // The equality guard makes UpdatePrice run once per real toggle, which the
                // relative price adjustment depends on. SetProperty runs first, so the branch and
                // UpdatePrice see the new value. The mobile number fetch is started but not
                // awaited.
                if (smsExpiryReminder != value)
                {
                    SetProperty(ref smsExpiryReminder, value);
                    if (smsExpiryReminder)
                    {
                        GetMobileNumberCommand.ExecuteAsync();
                    }
                    UpdatePrice(SMSExpiryReminder);
                   
                }
            }

        }
     
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    OnPropertyChanged();
                    // Both values must be stored before the lookup starts, because GetParkingRate
                    // sends selectedDurationValue and NextPage passes both on.
                    selectedDurationValue = Zone.availability.durations[selectedIndex].duration;
                    selectedDurationText = Zone.availability.durations[selectedIndex].description;
                    // Not awaited; ParkingRate is replaced when the lookup returns, with the SMS
                    // cost added again while the reminder is on.
                    GetParkingRateCommand.ExecuteAsync();
                }
            }
        }

        public string ExpiryReminderText
        {
            get {
                return expiryReminderText;
            }
            set
            {
                SetProperty(ref expiryReminderText, value);
            }
        }
        public decimal ParkingRate
        {
            get { return parkingRate; }
            set { SetProperty(ref parkingRate, value); }
        }

        /// <summary>
        /// Adjusts the displayed rate relative to its current value rather than recomputing from
        /// the fetched rate, so each call must match one real change of the reminder flag or
        /// follow a newly fetched rate while the reminder is on.
        /// </summary>
        private void UpdatePrice(bool isSmsIncluded)
        {
            if(isSmsIncluded)
            {
                // With a rate of 2.50 and an SMS cost of 0.20, turning the reminder on shows 2.70
                // and turning it off returns to 2.50.
                ParkingRate = (parkingRate + (decimal)zone.smsCost);
            }
            else
            {
                ParkingRate = (parkingRate - (decimal)zone.smsCost);
            }
        }

        public AsyncCommand ApplyLogicCommand => new AsyncCommand(ApplyZoneLogic);
              
        /// <summary>
        /// Only the no-durations branch awaits its rate lookup. The SelectedIndex path starts the
        /// lookup without waiting, so ParkingRate may still be stale when this returns.
        /// </summary>
        public async Task ApplyZoneLogic()
        {
            if (Zone.availability.durations.Count > 0)
            {
                HasDurations = true;
                SelectedIndex = 0;
            }
            else
            {
                await GetParkingRate();
            }

            if (Zone.smsReminderAvailable)
            {
                ShowSms = true;
                ExpiryReminderText = string.Format("Sms Expiry Reminder ({0})",
                    CurrencyFormatter.OutputToCurrency((decimal)Zone.smsCost));
            }
            else
            {
                ShowSms = false;
            }

        }

        public AsyncCommand GetParkingRateCommand => new AsyncCommand(GetParkingRate);

        private async Task GetParkingRate()
        {
            try
            {
                IsBusy = true;
                // The zone ID is sent as a string together with the currently selected duration
                // value.
                ParkingRateResponse response = await RestService.Shared.Parking_GetParkingRate(Zone.zone.zoneID.ToString(), selectedDurationValue);
                if (response.status.success)
                {
                    // The fetched rate replaces any earlier total. Without re-adding the SMS cost
                    // here, changing duration with the reminder on would drop that cost from the
                    // price.
                    ParkingRate = response.rate.rate;
                    if (SMSExpiryReminder)
                    {
                        UpdatePrice(true);
                    }
                }
                else
                {
                    // On failure the previous ParkingRate stays in place and the service's message
                    // is shown.
                    UserDialogs.Instance.Alert(response.status.response, null, null);
                }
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

        public AsyncCommand GetMobileNumberCommand => new AsyncCommand(GetMobileNumber);
        public async Task GetMobileNumber()
        {
            // Returning early keeps a number that is already known, so turning the reminder on
            // again makes no second account request.
            if(!string.IsNullOrEmpty(mobileNumber))
            {
                return;
            }
            IsBusy = true;
            AccountDetailsViewModel vm = new AccountDetailsViewModel();
            LoginResponse response = await vm.GetAccountDetails();
            if (response.status.success)
            {
                // An empty mobile leaves MobileNumber as it was; a present one is trimmed before
                // it is stored.
                if (!string.IsNullOrEmpty(response.details.contactDetails.mobile))
                {
                    MobileNumber = response.details.contactDetails.mobile.Trim();
                }              
            }
            IsBusy = false;
        }

        /// <summary>
        /// A new command instance is built on every read of this property.
        /// </summary>
        public ICommand NextPageCommand => new Xamarin.Forms.Command(() =>
        {
            NextPage();
        });

        public ICommand ChangeVehicleCommand { get; set; }

        void CanChangeVehicle(bool value)
        {
            canExecute = value;

        }
        /// <summary>
        /// AdditionalVehiclePage receives this view model as its parent. The gate reopens once the
        /// push completes, and again in finally so that a failure cannot leave it closed.
        /// </summary>
        public async Task ChangeVehicle()
        {
            try
            {
                CanChangeVehicle(false);
                AdditionalVehiclePage p = new AdditionalVehiclePage();
                p.isModal = true;
                p.parentViewModel = this;

                await Navigation.PushModalAsync(new CustomNavigationPage(p) { BarTextColor = Color.White });
                CanChangeVehicle(true);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                CanChangeVehicle(true);
            }
        }
        /// <summary>
        /// Returns without navigating while the rate is zero or less, such as before any successful
        /// lookup. Both target pages take the same arguments in the same order.
        /// </summary>
        private async void NextPage()
        {
            if(parkingRate <= 0)
            {
                return;
            }
            // The zone's card flag alone picks the page: ParkingPaymentOptionPage when cards are
            // accepted, ParkVehiclePage2 otherwise.
            if (Zone.paymentOptions.card)
                await Navigation.PushAsync(new ParkingPaymentOptionPage(
                   Zone, selectedDurationText, selectedDurationValue, vehicleSelection.vrn,
                        SMSExpiryReminder, mobileNumber, parkingRate, vehicleSelection.id));
            else
                await Navigation.PushAsync(new ParkVehiclePage2(
                    Zone, selectedDurationText, selectedDurationValue, vehicleSelection.vrn, 
                    SMSExpiryReminder, mobileNumber, parkingRate, vehicleSelection.id));
        }       
    }
}
