/*
 * Lets the user pick a parking duration for a hub zone, shows its price and marks the zone on a
 * map. OnAppearing loads zone details through the view model only while VehicleSelection.vrn is
 * empty. It then shows either a fixed duration label or a slider bounded by the zone's min and max
 * unit durations, and requests a price. Each slider drag updates selectedParkingDuration and
 * re-requests the price.
 */
using System;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.Models;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubParkPage : ContentPage
    {
        HubParkingSelectionViewModel vm;
        public HubParkPage(HubMerchant hubMerchant, HubZone hubZone)
        {
            InitializeComponent();

            vm = new HubParkingSelectionViewModel(Navigation, hubMerchant, hubZone);
            BindingContext = vm;


        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Once vrn is set, reappearing skips reloading, so the chosen duration and price stay
            // as they were.
            if (string.IsNullOrEmpty(vm.VehicleSelection.vrn))
            {
                await vm.OnPageLoad();

                // Equal bounds leave nothing to choose: a min of 2 shows "2 " followed by
                // timeUnit.unitName.
                if (vm.ZoneDetail.maxUnitDuration == vm.ZoneDetail.minUnitDuration)
                {
                    sliderGrid.IsVisible = false;
                    txtSelectedDuration.Text = vm.ZoneDetail.minUnitDuration + " " + vm.ZoneDetail.timeUnit.unitName;
                    vm.selectedParkingDuration = Convert.ToInt32(vm.ZoneDetail.minUnitDuration);
                }
                // For example, min 1 and max 4 give a slider from 1 to 4, with the selected
                // duration starting at 1.
                if (vm.ZoneDetail.maxUnitDuration > vm.ZoneDetail.minUnitDuration)
                {
                    sliderGrid.IsVisible = true;
                    txtSelectedDuration.IsVisible = false;
                    slider.Maximum = vm.ZoneDetail.maxUnitDuration;
                    slider.Minimum = vm.ZoneDetail.minUnitDuration;
                    vm.selectedParkingDuration = Convert.ToInt32(vm.ZoneDetail.minUnitDuration);
                }

                await vm.GetParkingEventPrice();
            }
            // Guards against adding a second pin each time the page reappears.
            if (map.Pins.Count <= 0)
            {
                ShowMap();
            }
        }

        private async void slider_DragCompleted(object sender, System.EventArgs e)
        {
            if (slider != null)
            {
                // Convert.ToInt32 rounds the double slider value to the nearest even integer on
                // ties, so 2.5 gives 2 and 3.5 gives 4.
                vm.selectedParkingDuration = Convert.ToInt32(slider.Value);
                await vm.GetParkingEventPrice();
            }
        }

        void ShowMap()
        {
            if (vm.ZoneDetail != null)
            {
                // Only the first location point is used, so the list needs at least one entry.
                var loc = vm.ZoneDetail.zone.locationPointList[0];

                Device.BeginInvokeOnMainThread(() =>
                {
                    var position = new Position(loc.latitude, loc.longitude);

                    var pin = new Pin
                    {
                        Position = position,
                        Type = PinType.Place,
                        Label = vm.ZoneDetail.zone.zoneName
                    };
                    // The span is 0.003 degrees each way, roughly 330 m of latitude, centred on
                    // the zone.
                    var span = new MapSpan(position, 0.003, 0.003);
                    map.MoveToRegion(span);
                    map.Pins.Add(pin);
                });
            }
        }
    }
}
