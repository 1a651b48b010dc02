/*
 * Backs a map of bookable areas. GetCoordinates fills the bindable coordinates collection with
 * area coordinates for each provider in a fixed list. GetCurrentLocation asks the device for its
 * position, and ValidatePosition turns text coordinates into a map Position. Picking an area by
 * name sets selectedArea and opens the first booking page for that area.
 * NavigateBookingPageCommand does the same for whatever area is already selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using MvvmHelpers;
using CalraRa.Models.Reservation;
using Xamarin.Forms.Maps;
using CalraRa.Pages;
using Xamarin.Essentials;

namespace CalraRa.ViewModels.Reservation
{
    public class ReservationMapViewModel : ViewModelBase
    {
        string zoneName = "";
        bool showZoneInfoOverlay = false;

        public ReservationMapViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Cyc-Lok Locations(Map)";
            // Built once here, while GetCoordinatesCommand makes a new Command on every read.
            NavigateBookingPageCommand = new Command(async () => await NavigateToBookingPage());
        }

        public ObservableRangeCollection<AreaCoordinatesMerchant> coordinates { get; } = new ObservableRangeCollection<AreaCoordinatesMerchant>();

        /// <summary>
        /// Starts as an empty object, not null. A name lookup replaces it and sets it to null when
        /// no area matches.
        /// </summary>
        public AreaCoordinatesMerchant selectedArea = new AreaCoordinatesMerchant();

        public bool ShowZoneInfoOverlay
        {
            get { return showZoneInfoOverlay; }
            set { SetProperty(ref showZoneInfoOverlay, value); }
        }

        public string ZoneName
        {
            get { return zoneName; }
            set { SetProperty(ref zoneName, value); }
        }

        public ICommand GetCoordinatesCommand
        {
            get { return new Command(async () => await GetCoordinates());}
        }

        public ICommand NavigateBookingPageCommand { get; set; }

        public async Task GetCoordinates()
        {
            try
            {
                IsBusy = true;
                //Request
                List<int> providerIds = new List<int>() { 156 };
                // Areas are appended without clearing coordinates first, so each call adds every
                // returned area again.
                foreach (var providerID in providerIds)
                {
                    var result = await RestService.Shared.Reservation_GetAreaCoordinatesForProvider(providerID);
                    foreach (var coords in result.areaCoordinates)
                    {
                        coordinates.Add(new AreaCoordinatesMerchant(coords,providerID));
                    }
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

        public async Task<Location> GetCurrentLocation()
        {
            Location location = null;
            // Returns null without any popup while IsBusy is set, for example while GetCoordinates
            // is still loading.
            if (IsBusy)
            {
                return null;
            }
            try
            {
                IsBusy = true;
                // Uses medium accuracy with a 10-second limit. A null result or any failure shows
                // a popup and returns null, and a disabled location service gets its own message.
                GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                location = await Geolocation.GetLocationAsync(request);
                if(location == null)
                {
                    ShowTimedPopupError("Could not find GPS location");
                }
            }
            catch (FeatureNotEnabledException)
            {
                ShowTimedPopupError("Enable GPS to zoom to your location");
            }
            catch (Exception)
            {
                ShowTimedPopupError("Could not find GPS location");
            }
            finally
            {
                IsBusy = false;
            }

            return location;
        }

        public Position ValidatePosition(string lat, string lng)
        {
            double latitude;
            // If either string fails to parse, this returns a default Position of 0,0 instead of
            // throwing. For example, "51.5" and "abc" give 0,0. Parsing uses the current culture.
            if (!double.TryParse(lat, out latitude))
                return new Position();

            double longitude;
            if (!double.TryParse(lng, out longitude))
                return new Position();

            return new Position(latitude, longitude);
        }

        public async Task NavigateToBookingPage(string areaName)
        {
            // Matches the exact area name and takes the first match. No match sets selectedArea to
            // null, so navigation is skipped.
            selectedArea = coordinates.FirstOrDefault(x => x.areaCoordinates.area.areaName == areaName);
            await NavigateToBookingPage();
        }

        async Task NavigateToBookingPage()
        {
            // Null only after a failed name lookup. The initial empty object passes this check.
            if (selectedArea == null)
                return;

            await Navigation.PushAsync(new ReservationBookingPageOne(selectedArea.areaCoordinates.area));
        }
    }
}
