/*
 * Shows one zone on a map for the stored-credit request passed in. The constructor hands that
 * request to a new view model. Each time the page appears it awaits the zone detail fetch. If the
 * map has no pins yet, it pins and centres the map on the zone's first location point.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;
using CalraRa.Shared.HubModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubZoneDetailPage : ContentPage
    {
        HubViewModel vm;

        public HubZoneDetailPage(Shared.HubModels.Request.ParkHubStoredCreditRequest model)
        {
            InitializeComponent();

            vm = new HubViewModel(Navigation);
            vm.selectedHubStoredCreditInfo = model;
            BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited so ShowMap reads ZoneDetail only after the fetch has finished.
            await vm.GetZoneDetailsForZone();

            // OnAppearing runs on every return to the page, so this check keeps the map to a
            // single pin.
            if (map.Pins.Count <= 0)
            {
                ShowMap();
            }
        }

        void ShowMap()
        {
            if (vm.ZoneDetail != null)
            {
                // Only the first point of the zone's list places the pin and centres the map.
                var loc = vm.ZoneDetail.zone.locationPointList[0];
                // The map changes are posted to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var pos = new Xamarin.Forms.Maps.Position(loc.latitude, loc.longitude);


                    var pin = new Pin
                    {
                        Position = pos,
                        Type = PinType.Place,
                        Label = vm.ZoneDetail.zone.zoneName
                    };

                    // 0.003 degrees of latitude is about 333 metres, which gives a street-level
                    // view around the pin.
                    var mapSpan = new MapSpan(pos, 0.003, 0.003);

                    map.MoveToRegion(mapSpan);
                    map.Pins.Add(pin);
                });
            }
        }
    }
}
