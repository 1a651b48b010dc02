/*
 * Lets the user view and change the account's primary vehicle registration.
 * GetVehicleRegistrationCommand loads the current value into VehicleRegistration.
 * UpdateRegistrationCommand validates it, may ask the user to confirm the vehicle details, then
 * sends the uppercased value and opens a status page with the server's reply.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Pages;
using CalraRa.RequestModels;
using CalraRa.ResponseModels;
using CalraRa.Shared.Models.VehicleManagement.Response;
using Xamarin.Forms;


namespace CalraRa.ViewModels
{
    public class RegistrationViewModel : ViewModelBase
    {
        public string VehicleRegistration
        {
            get => vehicleRegistration;
            set => SetProperty(ref vehicleRegistration, value, nameof(VehicleRegistration));
        }

        string vehicleRegistration = "";

        /// <summary>
        /// A new Command is built on each read of the property, so bindings that read it twice get
        /// different instances.
        /// </summary>
        public ICommand GetVehicleRegistrationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await GetVehicleRegistration();
                });
            }
        }

        public ICommand UpdateRegistrationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await UpdateVehicleRegistrationHelper();
                });
            }
        }

        public RegistrationViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Primary Registration";
        }

        public async Task GetVehicleRegistration()
        {
            // IsBusy keeps a second load from starting while one is running.
            if (IsBusy) return;

            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Parking_GetParkingVehicleRegistration();
                if (response.status.success)
                {
                    // Only the first registration is used, uppercased; an empty list leaves the
                    // field as it was.
                    if (response.vrns.Count > 0)
                        VehicleRegistration = response.vrns[0].ToUpper();
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception ex) { CrashError(ex); }
            finally { IsBusy = false; }
        }

        async Task UpdateVehicleRegistrationHelper()
        {
            if (!IsValid()) return;

            var vdh = new VehicleDetailsHelper();

            //* First time screen display for registration, dont show dialog if res true&confirmed *//
            var vehicleDetailsConfirmed = await vdh.VehicleDetails_IsConfirmed(vehicleRegistration);
            // The dialog appears only when the check succeeds and the details are not yet
            // confirmed; a failed check skips the dialog and the update still goes ahead, while
            // declining the dialog stops it.
            if (vehicleDetailsConfirmed.status.success && !vehicleDetailsConfirmed.isAlreadyConfirmed)
            {
                //Show dialog
                if (!await vdh.DidConfirmVehicleDetails(vehicleRegistration)) return;
            }
            //* end *//

            await UpdateVehicleRegistration();
        }

        async Task UpdateVehicleRegistration()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Updating...", MaskType.Gradient);

                var request = new UpdateRegistrationRequest();
                // Trimmed then uppercased, so ' ab12cde ' is sent as 'AB12CDE'.
                request.vrn = vehicleRegistration.Trim().ToUpper();

                var response = await RestService.Shared.Parking_UpdateVehicleRegistration(request);
                if (response.success)
                {
                    var page = new StatusPage(response.response);
                    await Navigation.PushAsync(page);
                }
                else
                {
                    UserDialogs.Instance.Alert(response.response);
                }
            }
            catch (Exception ex) { CrashError(ex); }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        /// <summary>
        /// Returns false, with a timed popup, only for a null or empty registration; any other text
        /// proceeds to the update.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(vehicleRegistration))
            {
                ShowTimedPopupError("Vehicle Registration is required");
                return false;
            }

            return true;
        }
    }
}
