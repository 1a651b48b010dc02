/*
 * On page load, the zone's details are fetched and the first entry is kept. A
 * RegistrationViewModel then supplies the user's primary registration, which becomes the default
 * VehicleSelection. ChangeVehicle opens AdditionalVehiclePage modally with this view model as its
 * parent. selectedParkingDuration is set from outside before GetParkingEventPrice asks a
 * HubViewModel for the price. NavigatePaymentPage passes the merchant, zone, price, registration,
 * duration, the zone's time unit name and its currency to the hub payment page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Hub;
using CalraRa.Pages;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.Models.VehicleManagement;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Picks the vehicle and duration for parking in one hub zone and fetches the price, then
    /// passes them on to the hub payment page.
    /// </summary>
    public class HubParkingSelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Read by ChangeVehicleCommand's can-execute predicate. It is false while the modal is
        /// being pushed, so a repeated tap cannot start a second push.
        /// </summary>
        private bool canExecute = true;
        private readonly HubMerchant hubMerchant;
        private readonly HubZone hubZone;
        private HubZoneDetail zoneDetail = new HubZoneDetail();
        private CustomParkVehicleSelection vehicleSelection = new CustomParkVehicleSelection();
        /// <summary>
        /// A fresh price object is what NavigatePaymentPage sees until a lookup succeeds, and it
        /// only moves on once the price is above zero.
        /// </summary>
        private HubParkingPrice selectedParkingPrice = new HubParkingPrice();

        /// <summary>
        /// Has no change notification. Whatever value it holds when GetParkingEventPrice or
        /// NavigatePaymentPage runs is used.
        /// </summary>
        public int selectedParkingDuration { get; set; }

        public HubParkingSelectionViewModel(INavigation navigation, HubMerchant _hubMerchant, HubZone _hubZone) : base(navigation)
        {
            Title = "Park Vehicle";
            hubMerchant = _hubMerchant;
            hubZone = _hubZone;
            ChangeVehicleCommand = new AsyncCommand(ChangeVehicle, (arg) => canExecute);
        }

        public HubZoneDetail ZoneDetail
        {
            get { return zoneDetail; }
            set { SetProperty(ref zoneDetail, value); }
        }

        public CustomParkVehicleSelection VehicleSelection
        {
            get { return vehicleSelection; }
            set { SetProperty(ref vehicleSelection, value); }
        }

        public HubParkingPrice SelectedParkingPrice
        {
            get { return selectedParkingPrice; }
            set { SetProperty(ref selectedParkingPrice, value); }
        }

        public ICommand ChangeVehicleCommand { get; set; }
        public ICommand NavigatePaymentPageCommand => new Command(async () => await NavigatePaymentPage());

        /// <summary>
        /// Loads the zone's details and selects the primary vehicle.
        /// </summary>
        public async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Zone_Details_Zone(hubZone.zoneID);
                // A successful response with an empty list is treated as a failure and shows the
                // response text.
                if (response.status.success && response.zoneDetails.Count > 0)
                {
                    ZoneDetail = response.zoneDetails[0];
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }

                // The registration lookup runs even when the zone lookup failed.
                RegistrationViewModel vm = new RegistrationViewModel(Navigation);
                await vm.GetVehicleRegistration();
                // With no primary registration, VehicleSelection keeps its previous value.
                if (!string.IsNullOrEmpty(vm.VehicleRegistration))
                {
                    VehicleSelection = new CustomParkVehicleSelection()
                    {
                        displayText = vm.VehicleRegistration + " - Primary Vehicle",
                        id = -1,
                        vrn = vm.VehicleRegistration
                    };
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

        /// <summary>
        /// Prices selectedParkingDuration; on failure HubViewModel shows the server's message and
        /// the previous price stays.
        /// </summary>
        public async Task GetParkingEventPrice()
        {
            IsBusy = true;
            // The request goes through a new HubViewModel on the same navigation.
            var response = await new HubViewModel(Navigation).GetParkingEventPrice(hubZone.zoneID, selectedParkingDuration);
            if (response.status.success)
            {
                // The price is replaced only on success.
                SelectedParkingPrice = response.response;
            }
            IsBusy = false;
        }

        async Task ChangeVehicle()
        {
            try
            {
                canExecute = false;
                AdditionalVehiclePage p = new AdditionalVehiclePage();
                p.isModal = true;
                p.parentViewModel = this;

                // The page is wrapped in a CustomNavigationPage so the modal has its own
                // navigation bar.
                await Navigation.PushModalAsync(new CustomNavigationPage(p) { BarTextColor = Color.White });
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                // Runs once the push has completed, not when the modal is closed.
                canExecute = true;
            }
        }

        async Task NavigatePaymentPage()
        {
            // No price yet, for example before the lookup has finished, keeps the user here.
            if (SelectedParkingPrice.price <= 0)
            {
                return;
            }

            await Navigation.PushAsync(new HubParkPaymentPage(hubMerchant, hubZone, SelectedParkingPrice,
                VehicleSelection.vrn, selectedParkingDuration, ZoneDetail.timeUnit.unitName, ZoneDetail.currency));
        }
    }
}
