/*
 * Shows merchant areas as pins on a map and opens a zone overlay when a pin is tapped. On first
 * appearance the page loads area coordinates through the view model, centres the map on the device
 * location or on a fixed wide fallback region, then adds a pin for each area with usable
 * coordinates. Each pin stores its area ID as text in Address, and the click handler uses that
 * text to find the area again and set the view model's selected area, overlay flag and zone name.
 * A toolbar handler switches the map type from an action sheet.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

using CalraRa.Controls;
using CalraRa.Helpers;
using CalraRa.Models.Reservation;
using CalraRa.ViewModels.Reservation;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaMapPage : ContentPage
    {
        /// <summary>
        /// Binding context for the XAML, holding the loaded coordinates, the selected area and the
        /// overlay state.
        /// </summary>
        ReservationMapViewModel vm;

        public AreaMapPage()
        {
            InitializeComponent();
            BindingContext = vm = new ReservationMapViewModel(Navigation);

            // Busy stays on from construction until OnAppearing finishes, so the page shows as
            // busy during the first load.
            vm.IsBusy = true;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Loading runs only while no coordinates are held, so coming back to the page neither
            // refetches nor adds pins twice; pins are built from the fetched list, so they must
            // come after the fetch.
            if(vm.coordinates.Count == 0)
            {
                await vm.GetCoordinates();
                await GetUsersGpsPosition();
                AddMapPins();
            }

            vm.IsBusy = false;
        }

        void MoveMapToDefaultPosition()
        {
            // Map changes are posted to the main thread because this can run after an await.
            Device.BeginInvokeOnMainThread(delegate {
                MapSpan defaultMapSpan = new MapSpan(new Position(53.142367, -7.692054), 6, 6);
                map.MoveToRegion(defaultMapSpan);
            });
        }

        async Task GetUsersGpsPosition()
        {
            var gpsPosition = await vm.GetCurrentLocation();

            if (gpsPosition != null)
            {
                Device.BeginInvokeOnMainThread(delegate {
                    map.IsShowingUser = true;

                    // A 0.01 degree span zooms in close around the user, while the fallback uses a
                    // 6 degree span for a wide view.
                    var usersMapSpan = new MapSpan(new Position(gpsPosition.Latitude, gpsPosition.Longitude), 0.01, 0.01);
                    map.MoveToRegion(usersMapSpan);
                });
            }
            else
            {
                MoveMapToDefaultPosition();
            }
        }

        void AddMapPins()
        {
            // Keeps areas where at least one of the latitude or longitude strings is non-empty;
            // ValidateLatLng then builds the position.
            var areasWithCoordinates = vm.coordinates.Where(x => !String.IsNullOrEmpty(x.areaCoordinates.coordinates.latitude) || !String.IsNullOrEmpty(x.areaCoordinates.coordinates.longitude));

            foreach(AreaCoordinatesMerchant area in areasWithCoordinates)
            {
                var position = LocationHelper.ValidateLatLng(area.areaCoordinates.coordinates.latitude, area.areaCoordinates.coordinates.longitude);
                // A position with a zero latitude or longitude gets no pin.
                if(position.Latitude != 0 && position.Longitude != 0)
                {
                    // Address carries the area ID as text, so ID 42 becomes "42", which the click
                    // handler compares with each area's ID string.
                    Pin mapPin = new Pin
                    {
                        Position = position,
                        Type = PinType.Place,
                        Label = area.areaCoordinates.area.areaName,
                        Address = area.areaCoordinates.area.areaID.ToString()
                    };

                    mapPin.MarkerClicked += Pin_MarkerClicked;

                    map.Pins.Add(mapPin);
                }
            }
        }

        void Pin_MarkerClicked(object sender, PinClickedEventArgs e)
        {
            // Hides the map's own info window because the zone overlay takes its place.
            e.HideInfoWindow = true;

            var pin = (Pin)sender;

            // selectedArea is overwritten before the null check, so a pin with no matching area
            // leaves it null and leaves the overlay state unchanged.
            vm.selectedArea = vm.coordinates.Where(x => x.areaCoordinates.area.areaID.ToString().Equals(pin.Address)).FirstOrDefault();

            if (vm.selectedArea == null)
            {
                return;
            }
            
            vm.ShowZoneInfoOverlay = true;
            vm.ZoneName = vm.selectedArea.areaCoordinates.area.areaName;
        }

        async void tbMapType_Clicked(object sender, EventArgs e)
        {
            var action = await DisplayActionSheet("Choose Map Type", "Cancel", null, new string[] { "Hybrid", "Satellite", "Street" });
            // Cancel or a null action leaves the map type unchanged.
            if(action != null)
            {
                // The lowercase comparison matches the three sheet labels, and any other text
                // changes nothing.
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
