using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels.Tolling
{
    /// <summary>
    /// The vehicle class picker of a tag page: the classes offered and the one chosen. It comes
    /// with an order page's delivery address (OrderAddressViewModel), which the tag order uses.
    /// </summary>
    public class VehicleClassViewModel : OrderAddressViewModel
    {
        List<TollingVehicleTypes> vehicleClasses = new List<TollingVehicleTypes>();
        public List<TollingVehicleTypes> VehicleClasses
        {
            get => vehicleClasses;
            set => SetProperty(ref vehicleClasses, value);
        }

        int selectedIndex = -1;
        public int SelectedIndex
        {
            get => selectedIndex;
            set => SetProperty(ref selectedIndex, value);
        }

        public ICommand GetVehicleClassesCommand => new Command(async () => await GetVehicleClasses());

        public VehicleClassViewModel(INavigation navigation) : base(navigation)
        {
        }

        async Task GetVehicleClasses()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Tolling_GetVehicleTypes();
                if (response.status.success)
                {
                    VehicleClasses = response.classes;
                    OnVehicleClassesLoaded();
                }
                else
                    UserDialogs.Instance.Alert(response.status.response);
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
        /// Runs once the classes are in VehicleClasses; the choice is left as it is.
        /// </summary>
        protected virtual void OnVehicleClassesLoaded()
        {
        }
    }
}
