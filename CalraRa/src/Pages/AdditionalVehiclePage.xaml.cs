using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Shared.ViewModels;
using CalraRa.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdditionalVehiclePage : ContentPage
    {
        AdditionalVehicleVM vm;

        /// <summary>
        /// When true the page was opened to pick the vehicle to park: a tap hands the vehicle to
        /// parentViewModel and closes the page. Otherwise a tap opens the vehicle for editing.
        /// </summary>
        public bool isModal { get; set; }
        public ViewModelBase parentViewModel { get; set; }

        public AdditionalVehiclePage()
        {
            InitializeComponent();

            BindingContext = vm = new AdditionalVehicleVM(Navigation);
        }

        /// <summary>
        /// Reloads on every appearance, so vehicles added or edited on the pages pushed from here
        /// show when coming back.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            vm.isModal = isModal;
            await vm.GetVehicles();
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(e.CurrentSelection.FirstOrDefault() is AdditionalVehicle selectedItem))
                return;

            ((CollectionView)sender).SelectedItem = null;

            if (isModal)
            {
                var selection = new CustomParkVehicleSelection()
                {
                    displayText = string.IsNullOrEmpty(selectedItem.label) ? selectedItem.vrn : selectedItem.vrn + " - " + selectedItem.label,
                    id = selectedItem.friendID,
                    vrn = selectedItem.vrn
                };
                if (parentViewModel is ParkingViewModel parking)
                    parking.VehicleSelection = selection;
                else if (parentViewModel is HubParkingSelectionViewModel hub)
                    hub.VehicleSelection = selection;

                await Navigation.PopModalAsync();
            }
            // The primary vehicle (friendID -1) is not an additional vehicle, so it can't be
            // edited here.
            else if (selectedItem.friendID != -1)
            {
                await Navigation.PushAsync(new AdditionalVehicleEditPage(selectedItem));
            }
        }
    }
}
