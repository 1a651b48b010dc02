/*
 * Shows a parking zone's page. The constructor builds a ParkingViewModel from the page's
 * navigation, the zone and the city ID, binds it, and starts its ApplyLogicCommand. Each time the
 * page appears, it loads the vehicle registration if none is selected, then places the zone on the
 * map, or hides the map when the zone lacks coordinates.
 */
using System;
using Acr.UserDialogs;
using CalraRa.Converters;
using CalraRa.Helpers;
using CalraRa.Models;
using CalraRa.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkVehiclePage1 : ContentPage
    {
        private readonly ParkingViewModel vm;

        public ParkVehiclePage1(ZoneExtendedDetails zone, int cityID)
        {
            InitializeComponent();
            vm = new ParkingViewModel(Navigation, zone, cityID);
            BindingContext = vm;
            // The command is started but not awaited, so the constructor returns before it
            // finishes.
            vm.ApplyLogicCommand.ExecuteAsync();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (string.IsNullOrEmpty(vm.VehicleSelection.vrn))
            {
                await vm.GetVehicleRegistration();
            }
            SetupMap();
        }

        private void SetupMap()
        {
            if (string.IsNullOrEmpty(vm.Zone.location.latitude) || string.IsNullOrEmpty(vm.Zone.location.longitude))
            {
                map.IsVisible = false;
                FrameControl.Margin = new Thickness(20, 30, 20, 0);
                return;
            }

            var pinPosition = LocationHelper.ValidateLatLng(vm.Zone.location.latitude.Trim(), vm.Zone.location.longitude.Trim());
            // A zero latitude or longitude skips the pin and the move, yet the map stays visible,
            // unlike the empty-coordinate case above.
            if (pinPosition.Latitude != 0 && pinPosition.Longitude != 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var centerPin = new Pin()
                    {
                        Position = pinPosition,
                        Type = PinType.Place,
                        Label = vm.Zone.zone.zoneName
                    };
                    // A radius of 0.03 miles is about 48 metres around the pin.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(pinPosition, Distance.FromMiles(0.03)));
                    // The page appears again after a pushed page; the earlier pin is cleared first.
                    map.Pins.Clear();
                    map.Pins.Add(centerPin);
                });
            }
        }
    }
}
