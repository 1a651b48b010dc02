/*
 * Manages the user's extra vehicles: it lists them with the account's primary registration merged
 * in, adds, edits and deletes one, and lists parked ones, all through RestService.Shared. The
 * one-argument constructor serves the list, and the two-argument constructor takes the vehicle to
 * edit. The add and update commands first validate the registration. They then may ask the user to
 * confirm vehicle details through VehicleDetailsHelper before sending the request. Delete asks for
 * confirmation first. Each API method returns at once while IsBusy is set, so a repeated command
 * tap does not send a second overlapping request.
 */
using System;
using System.Linq;

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using CalraRa.Services;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using CalraRa.Helpers;


using Acr.UserDialogs;

using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using CalraRa.ViewModels;
using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Shared.Models.VehicleManagement.Response;
using CalraRa.Shared.Models.VehicleManagement.Request;

namespace CalraRa.Shared.ViewModels
{
    public class AdditionalVehicleVM : ViewModelBase
    {
        // MODELS
        private AdditionalVehicle additionalVehicle = new AdditionalVehicle();
        private VehicleDescriptionResponse vehicleDescriptionResponse = new VehicleDescriptionResponse();

        // LISTS
        public ObservableRangeCollection<AdditionalVehicle> vehicleList { get; } = new ObservableRangeCollection<AdditionalVehicle>();
        /// <summary>
        /// Filled only by GetParkedVehicles, while vehicleList is filled only by GetVehicles.
        /// </summary>
        public ObservableRangeCollection<AdditionalVehicleParkedInfo> parkedVehicleList { get; } = new ObservableRangeCollection<AdditionalVehicleParkedInfo>();

        // PROPERTIES
        public AdditionalVehicle AdditionalVehicle
        {
            get { return additionalVehicle; }
            // Raises change notification so bound form fields refresh when an existing vehicle is
            // passed in; its friendID decides which record edit and remove act on.
            set { SetProperty(ref additionalVehicle, value); }
        }

        private bool noVehiclesFound;
        /// <summary>
        /// True only after a load that found neither server vehicles nor a primary registration; it
        /// is reset to false at the start of each load.
        /// </summary>
        public bool NoVehiclesFound
        {
            get { return noVehiclesFound; }
            set { SetProperty(ref noVehiclesFound, value); }
        }

        public bool isModal { get; set; }
        


        // CONSTRUCTOR
        public AdditionalVehicleVM(INavigation navigation) : base(navigation)
        {
            Title = "My Vehicles";
        }

        /// <summary>
        /// Used for the edit page: the given model becomes the form's vehicle, so its label, vrn
        /// and friendID are what edit and remove send.
        /// </summary>
        public AdditionalVehicleVM(INavigation navigation, AdditionalVehicle model) : base(navigation)
        {
            Title = "Update Vehicle";
            AdditionalVehicle = model;
        }


        // COMMANDS
        public ICommand AddVehicleCommand => new Command(async () => await AddVehicleHelper());
        public ICommand GetVehiclesCommand => new Command(async () => await GetVehicles());
        public ICommand UpdateVehicleCommand => new Command(async () => await UpdateVehicleHelper());
        public ICommand DeleteVehicleCommand => new Command(async () => await ConfirmVehicleDeletion());
        public ICommand NavigateAddPageCommand => new Command(async () => await NavigateToAddPage());



        // METHODS
        public async Task GetVehicles()
        {
            // Skips the load entirely when another API call on this view model is still running.
            if (IsBusy)
                return;

            // Start
            try
            {
                IsBusy = true;

                NoVehiclesFound = false;
                // Cleared before the request, so a call that throws leaves an empty list rather
                // than the previous entries.
                vehicleList.Clear();

                // get list
                var apiResponse = await RestService.Shared.AdditionalVehicle_List();

                // get primay registration and add it to the top of the list
                var primaryReg = await GetPrimaryRegistration();
                // The primary vehicle is appended to the server's list, so the count in the title
                // includes it; with one server vehicle plus a primary registration the title reads
                // My Vehicles (2).
                if(primaryReg != null)
                {
                    apiResponse.friends.Add(primaryReg);
                }

                // add items to Observable Collection
                if(apiResponse.friends.Count > 0)
                { 
                    // Ordering by friendID equal to -1, descending, puts the primary entry (true)
                    // before the rest (false); OrderByDescending is stable, so the other vehicles
                    // keep the server's order.
                    vehicleList.ReplaceRange(apiResponse.friends.OrderByDescending(x => x.friendID.Equals(-1)).ToList());
                }
                else
                {
                    NoVehiclesFound = true;
                }

                // update title
                Title = $"My Vehicles ({apiResponse.friends.Count})";
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds a placeholder entry for the account's own registration from a
        /// RegistrationViewModel, and returns null when that registration is null or empty. The
        /// friendID of -1 is the marker GetVehicles sorts on.
        /// </summary>
        private async Task<AdditionalVehicle> GetPrimaryRegistration()
        {
            // no primary vehicle by default
            AdditionalVehicle av = null;

            RegistrationViewModel vm = new RegistrationViewModel(Navigation);

            await vm.GetVehicleRegistration();
            if(!string.IsNullOrEmpty(vm.VehicleRegistration))
            {
                av = new AdditionalVehicle()
                {
                    friendID = -1, 
                    label = "*Primary Vehicle*",
                    vrn = vm.VehicleRegistration.ToUpper()
                };
            }

            return av;
        }
        /// <summary>
        /// Sends the current friendID with the edited label and an upper-cased, trimmed
        /// registration. On success it shows a toast and pops the edit page; otherwise it shows the
        /// server's message in an alert.
        /// </summary>
        private async Task UpdateVehicle()
        {
            if (IsBusy)
                return;

            // start
            try
            {
                IsBusy = true;

                // request to API
                var vehicleUpdate = new EditVehicleRequest
                {
                    friendID = additionalVehicle.friendID,
                    label = additionalVehicle.label,
                    vrn = additionalVehicle.vrn.ToUpper().Trim()
                };

                var res = await RestService.Shared.AdditionalVehicle_Edit(vehicleUpdate);
                if (res.success)
                {
                    ShowSuccessNotice(res.response);
                    await Navigation.PopAsync();
                }
                else
                {
                    UserDialogs.Instance.Alert(res.response);
                }
            }
            catch(Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Runs validation, then asks VehicleDetailsHelper whether the registration's details are
        /// already confirmed. The user is prompted only when that check succeeds and the details
        /// are unconfirmed, and declining stops the update. When the check itself reports failure,
        /// the update goes ahead without a prompt.
        /// </summary>
        private async Task UpdateVehicleHelper()
        {
            // guard!
            if (!IsValid())
                return;

            var vdh = new VehicleDetailsHelper();

            // Are the vehicle details of the vehicle confirmed or has it not been confirmed yet? 
            var vehicleDetailsConfirmed = await vdh.VehicleDetails_IsConfirmed(additionalVehicle.vrn);

            if (vehicleDetailsConfirmed.status.success)
            {
                if (!vehicleDetailsConfirmed.isAlreadyConfirmed)
                {
                    var confirmedDetails = await vdh.DidConfirmVehicleDetails(additionalVehicle.vrn);
                    if (!confirmedDetails)
                    {
                        return;
                    }
                }
            }

            await UpdateVehicle();
        }
        /// <summary>
        /// Removes the record identified by friendID. Unlike add and edit, it pops the page before
        /// showing the success toast.
        /// </summary>
        private async Task DeleteVehicle()
        {
            if (IsBusy)
                return;

            // Start
            try
            {
                IsBusy = true;

                var removeRequest = new RemoveVehicleRequest
                {
                    friendID = additionalVehicle.friendID
                };

                var res = await RestService.Shared.AdditionalVehicle_Remove(removeRequest);
                if (res.success)
                {
                    await Navigation.PopAsync();
                    ShowSuccessNotice(res.response);
                }
                else
                {
                    UserDialogs.Instance.Alert(res.response);
                }

            }
            catch (Exception e)
            {
                CrashError(e); 
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Creates a vehicle from the form's label and registration, upper-cased and trimmed; for
        /// example ' ab1 2 ' is sent as 'AB1 2'. Success is read from res.status here, not from res
        /// itself as in edit and remove.
        /// </summary>
        private async Task AddVehicle()
        {
            if (IsBusy)
                return;

            // start
            try
            {
                IsBusy = true;

                var addVehicle = new AddVehicleRequest
                {
                    label = additionalVehicle.label,
                    vrn = additionalVehicle.vrn.ToUpper().Trim()
                };

                var res = await RestService.Shared.AdditionalVehicle_Add(addVehicle);
                if (res.status.success)
                {
                    ShowSuccessNotice(res.status.response);
                    await Navigation.PopAsync();
                }
                else
                {
                    UserDialogs.Instance.Alert(res.status.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Uses the same confirmation gate as UpdateVehicleHelper, ending in AddVehicle instead.
        /// </summary>
        private async Task AddVehicleHelper()
        {
            // guard!
            if (!IsValid())
                return;

            var vdh = new VehicleDetailsHelper();

            // Are the vehicle details of the vehicle confirmed or has it not been confirmed yet? 
            var vehicleDetailsConfirmed = await vdh.VehicleDetails_IsConfirmed(additionalVehicle.vrn);

            if (vehicleDetailsConfirmed.status.success)
            {
                if (!vehicleDetailsConfirmed.isAlreadyConfirmed)
                {
                    var confirmedDetails = await vdh.DidConfirmVehicleDetails(additionalVehicle.vrn);
                    if (!confirmedDetails)
                    {
                        return;
                    }
                }
            }

            await AddVehicle();
        }

        public async Task GetParkedVehicles()
        {
            if (IsBusy)
                return;

            // start
            try
            {
                IsBusy = true;

                var apiResponse = await RestService.Shared.AdditionalVehicle_Parked_List();
                // The list is replaced on a successful response, and emptied when it has no
                // vehicles. Otherwise it keeps whatever it held before.
                if(apiResponse.status.success)
                {
                    if(apiResponse.parkedFriends.Count > 0)
                    {
                        parkedVehicleList.ReplaceRange(apiResponse.parkedFriends);
                    }
                    else
                    {
                        parkedVehicleList.Clear();
                    }
                }

                // The title count comes from the response even when status reports failure, so it
                // can differ from what the list shows.
                Title = $"Parked Vehicles ({apiResponse.parkedFriends.Count})";
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task NavigateToAddPage()
        {
            await Navigation.PushAsync(new AdditionalVehicleAddPage());
        }

        /// <summary>
        /// Deletion runs only after the user accepts the dialog; cancelling leaves the vehicle
        /// untouched.
        /// </summary>
        private async Task ConfirmVehicleDeletion()
        {
            var deletePrompt = $"Are you sure you wish to delete this vehicle?";
            var deleteResult = await UserDialogs.Instance.ConfirmAsync(deletePrompt, "Delete Vehicle?");
            if (deleteResult)
            {
                await DeleteVehicle();
            }
        }

        /// <summary>
        /// Only the registration is required; the label may be empty.
        /// </summary>
        private bool IsValid()
        {
            if (string.IsNullOrEmpty(AdditionalVehicle.vrn))
            {
                ShowTimedPopupError("vehicle registration is required");
                return false;
            }

            return true;
        }


        // HELPERS
        public void ShowSuccessNotice(string txt)
        {
            // A green three-second toast is shown after each successful add, edit and delete.
            UserDialogs.Instance.Toast(new ToastConfig(txt)
            {
                Duration = TimeSpan.FromSeconds(3),
                MessageTextColor = System.Drawing.Color.White,
                BackgroundColor = System.Drawing.Color.Green
            });
        }
    }
}
