/*
 * Shows reservation areas as pins on a map and opens booking for the tapped area. The constructor
 * creates the view model with the page's navigation, binds it to the page and centres the map on a
 * fixed default region. When the page appears, it fetches coordinates into the view model and
 * turns each usable coordinate pair into a pin. Tapping a pin's marker passes the pin's label to
 * the view model's booking navigation. A toolbar handler switches the map among hybrid, satellite
 * and street types.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.ViewModels;
using CalraRa.ViewModels.Reservation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;


namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationMapPage : ContentPage
    {
        ReservationMapViewModel vm;

        public ReservationMapPage()
        {
            InitializeComponent();
            vm = new ReservationMapViewModel(Navigation);
            BindingContext = vm;
            MoveMapToDefaultPosition();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Coordinates are fetched only while the list is empty, so returning to the page does
            // not add the pins a second time; if the fetch yields nothing, it runs again on the
            // next appearance.
            if (vm.coordinates.Count == 0)
            {
                await vm.GetCoordinates();
                AddMapPins();
            }
        }

        void MoveMapToDefaultPosition()
        {
            var position = new Position(53.164681, -6.135864);
            map.MoveToRegion(new MapSpan(position,9,9));
        }

        async void Pin_Clicked(System.Object sender, System.EventArgs e)
        {
            var pin = sender as Pin;
            // The label holds the area name set in AddMapPins, so it tells the view model which
            // area to book.
            await vm.NavigateToBookingPage(pin.Label);
        }

        void AddMapPins()
        {
            // An entry is kept when at least one of its two coordinate strings is non-empty.
            var areasWithCoordinates = vm.coordinates.Where(x => !string.IsNullOrEmpty(x.areaCoordinates.coordinates.latitude) || !string.IsNullOrEmpty(x.areaCoordinates.coordinates.longitude)).ToList();
            foreach (var item in areasWithCoordinates)
            {
                var position = LocationHelper.ValidateLatLng(item.areaCoordinates.coordinates.latitude, item.areaCoordinates.coordinates.longitude);

                // A position whose latitude or longitude is zero gets no pin.
                if(position.Latitude != 0 && position.Longitude!=0)
                {
                    var pin = new Pin
                    {
                        Position = position,
                        Type = PinType.Place,
                        Label = item.areaCoordinates.area.areaName,
                        Address = "Tap here to pre-book"
                    };

                    pin.MarkerClicked += Pin_Clicked;
                    map.Pins.Add(pin);
                }
            }
        }

        async void tbMapType_Clicked(object sender, EventArgs e)
        {
            var action = await UserDialogs.Instance.ActionSheetAsync("Choose Map Type", "Cancel", null, null, new string[] { "Hybrid", "Satellite", "Street" });

            if(action!=null)
            {
                // Choices are lower-cased and compared with the three button titles; any other
                // result, such as cancel, leaves the map type unchanged.
                if (action.ToLower().Equals("hybrid"))
                {
                    map.MapType = MapType.Hybrid;
                }
                else if (action.ToLower().Equals("satellite"))
                {
                    map.MapType = MapType.Satellite;
                }
                else if (action.ToLower().Equals("street"))
                {
                    map.MapType = MapType.Street;
                }
            } 
        }
    }
}
