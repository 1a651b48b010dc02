/*
 * Drives a zone map page: it loads parking zones from a three-hour cache in Settings or from the
 * REST service into Zones, CreatePins turns them into map pins, and PinClicked maps a tapped pin
 * back to its zone to fill the overlay text. A pin's Label holds the zone id and its Address the
 * zone name; PinClicked uses the first to find the zone and the second to restore the icon of the
 * pin tapped before. The selected zone is kept in a field so the parking command can pass it to
 * the next page. Map moves go through MoveToRegionRequest, centring on the user's location when
 * one is found, otherwise on a fixed default.
 */
using Acr.UserDialogs;
using MvvmHelpers;
using Newtonsoft.Json;
using CalraRa.Models;
using CalraRa.Helpers;
using CalraRa.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.GoogleMaps.Bindings;

namespace CalraRa.Shared.ViewModels
{
    public class ZoneMapViewModel : ViewModelBase
    {
        private Xamarin.Essentials.Location CurrentGPSLocation { get; set; }

        private bool showMapUserLocation;
        public bool ShowMapUserLocation
        {
            get
            {
                return showMapUserLocation;
            }
            set
            {
                SetProperty(ref showMapUserLocation, value);
            }
        }

        /// <summary>
        /// Filled by GetParkingZonesCachedOrLive, which clears it first, and read by CreatePins and
        /// PinClicked.
        /// </summary>
        public List<ZoneExtendedDetails> Zones { get; set; } = new List<ZoneExtendedDetails>();

        /// <summary>
        /// Must be assigned before CreatePins runs, since pins are added to this collection, not a
        /// new one.
        /// </summary>
        private ObservableCollection<Pin> _pins;
        public ObservableCollection<Pin> Pins
        {
            get
            {
                return _pins;
            }
            set
            {
                SetProperty(ref _pins, value);
            }
        }

        private bool showZoneInfoOverlay;
        public bool ShowZoneInfoOverlay
        {
            get
            {
                return showZoneInfoOverlay;
            }
            set
            {
                SetProperty(ref showZoneInfoOverlay, value);
            }
        }

        private string zoneName = "";
        public string ZoneName
        {
            get
            {
                return zoneName;
            }
            set
            {
                SetProperty(ref zoneName, value);
            }
        }

        private string openingHours = "";
        public string OpeningHours
        {
            get
            {
                return openingHours;
            }
            set
            {
                SetProperty(ref openingHours, value);
            }
        }

        private string durations = "";
        public string Durations
        {
            get
            {
                return durations;
            }
            set
            {
                SetProperty(ref durations, value);
            }
        }

        private int cityID = -1;

        /// <summary>
        /// Starts as a blank pin whose Address is null, so the first tap has no earlier icon to
        /// restore.
        /// </summary>
        private Pin previousPin = new Pin();
        /// <summary>
        /// Set to null when a tap matches no zone, which stops NavigateToParkingPage.
        /// </summary>
        private ZoneExtendedDetails selectedZone = new ZoneExtendedDetails();

        public ICommand PinClickedCommand { get; set; }
        public ICommand NavigateParkingPageCommand { get; set; }

        public MoveToRegionRequest MoveToRegionRequest { get; } = new MoveToRegionRequest();

        public ZoneMapViewModel(INavigation navigation) : base(navigation)
        {
            PinClickedCommand = new Command<PinClickedEventArgs>(args =>
            {
                PinClicked(args);
            });

            NavigateParkingPageCommand = new Command(async () =>
            {
                await NavigateToParkingPage();
            });
        }

        /// <summary>
        /// Both outcomes run on the main thread because they change bound properties and move the
        /// map.
        /// </summary>
        public async Task GetLastKnownOrCurrentLocation()
        {
            GpsHelper gpsHelper = new GpsHelper();

            var location = await gpsHelper.GetLastKnownOrCurrentLocation();

            if (location != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CurrentGPSLocation = location;

                    ShowMapUserLocation = true;
                    MoveMapToUserGPSLocation();
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MoveMapToDefaultLocation();
                });
            }
        }

        /// <summary>
        /// CurrentGPSLocation must be set first, as GetLastKnownOrCurrentLocation does; the map
        /// centres on it with a quarter-mile radius.
        /// </summary>
        public void MoveMapToUserGPSLocation()
        {
            var userLocation = MapSpan.FromCenterAndRadius(new Position(CurrentGPSLocation.Latitude, CurrentGPSLocation.Longitude), Distance.FromMiles(0.25));
            MoveToRegionRequest.MoveToRegion(userLocation, false);
        }

        /// <summary>
        /// Used when no location is available: a fixed centre with a two-mile radius.
        /// </summary>
        private void MoveMapToDefaultLocation()
        {
            var cork = new Xamarin.Essentials.Location(51.896892, -8.486316);
            var corkLocation = MapSpan.FromCenterAndRadius(new Position(cork.Latitude, cork.Longitude), Distance.FromMiles(2));
            MoveToRegionRequest.MoveToRegion(corkLocation, false);
        }

        /// <summary>
        /// The zone id goes into Label and the name into Address, because PinClicked later looks
        /// the zone up by Label and rebuilds the icon from Address.
        /// </summary>
        public void CreatePins()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                for (int i = 0; i < Zones.Count; i++)
                {
                    Position pos = LocationHelper.ValidateLatLng(Zones[i].location.latitude, Zones[i].location.longitude);

                    Pins.Add(new Pin
                    {
                        Type = PinType.Place,
                        Position = pos,
                        Label = Zones[i].zone.zoneID.ToString(),
                        Address = Zones[i].zone.zoneName,
                        Tag = string.Empty,
                        Icon = ShowPinIcon(Zones[i].zone.zoneName)
                    });
                }
            });
        }

        /// <summary>
        /// The match ignores case, so names containing "Carpark" or "CAR PARK" get the car park
        /// icon and all others the street icon.
        /// </summary>
        private BitmapDescriptor ShowPinIcon(string zoneName)
        {
            if (zoneName.ToLowerInvariant().Contains("carpark") || zoneName.ToLowerInvariant().Contains("car park"))
            {
                // Android loads the bundled image; other platforms render it from a 35 by 35 Image
                // view.
                if (Device.RuntimePlatform == Device.Android)
                    return BitmapDescriptorFactory.FromBundle("pin_carpark.png");
                else
                {
                    var img = new Image
                    {
                        Source = "pin_carpark.png",
                        WidthRequest = 35,
                        HeightRequest = 35
                    };

                    return BitmapDescriptorFactory.FromView(img);
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.Android)
                    return BitmapDescriptorFactory.FromBundle("pin_street.png");
                else
                {
                    var img = new Image
                    {
                        Source = "pin_street.png",
                        WidthRequest = 35,
                        HeightRequest = 35
                    };

                    return BitmapDescriptorFactory.FromView(img);
                }
            }
        }

        /// <summary>
        /// Adds zones to Zones without clearing it; a call made while IsBusy is already set returns
        /// at once and fetches nothing.
        /// </summary>
        private async Task GetParkingZones()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Parking_GetParkingZonesForCity("5");

                if (response.status.success)
                {
                    if (response.zones.Count > 0)
                        Zones.AddRange(response.zones);
                }
                else
                {
                    // A failed status shows the service's message and adds no zones.
                    UserDialogs.Instance.Alert(response.status.response, null, null);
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

        /// <summary>
        /// A cache synced at 09:00 UTC is used up to 11:59 (2.98 hours), and from 12:00 a fresh
        /// fetch runs.
        /// </summary>
        public async Task GetParkingZonesCachedOrLive()
        {
            try
            {
                Zones.Clear();

                var lastSyncedTime = Settings.ZonesJsonLastSynced;
                var diffLastSyncedTime = DateTime.UtcNow.Subtract(lastSyncedTime);
                if (diffLastSyncedTime.TotalHours >= 3)
                {
                    await GetFreshZones();
                }
                else
                {
                    // Malformed JSON throws, and a null result makes AddRange throw; both fall to
                    // the catch, which logs and fetches fresh zones.
                    var zones = JsonConvert.DeserializeObject<List<ZoneExtendedDetails>>(Settings.ZonesJson);

                    Zones.AddRange(zones);
                }
            }
            catch (Exception ex)
            {
                CrashError(ex);
                await GetFreshZones();
            }
        }

        public async Task GetFreshZones()
        {
            await GetParkingZones();

            // An empty result leaves the cache and its timestamp as they were, so the next call
            // tries the service again.
            if (Zones.Count > 0)
            {
                Settings.ZonesJson = JsonConvert.SerializeObject(Zones);
                // Stored in UTC to match the DateTime.UtcNow comparison in
                // GetParkingZonesCachedOrLive.
                Settings.ZonesJsonLastSynced = DateTime.Now.ToUniversalTime();
            }
        }

        public void PinClicked(PinClickedEventArgs args)
        {
            // Marking the event handled keeps the map library from running its own pin behaviour,
            // so only this handler reacts.
            args.Handled = true;
            selectedZone = Zones.Where(x => x.zone.zoneID.ToString().Equals(args.Pin.Label)).FirstOrDefault();

            if (selectedZone == null)
                return;

            // Tapping another pin restores the previous one's category icon before the new pin
            // turns green.
            if (previousPin != args.Pin)
            {
                if (previousPin != null && previousPin.Address != null)
                    previousPin.Icon = ShowPinIcon(previousPin.Address);
            }

            ShowZoneInfoOverlay = true;
            args.Pin.Icon = BitmapDescriptorFactory.DefaultMarker(Color.Green);

            ZoneName = selectedZone.zone.zoneName;
            // For opening "08:00 ", closing " 18:00 " and an empty message this gives "Hours:
            // 08:00-18:00".
            OpeningHours = $"Hours: {selectedZone.availability.access.opening.TrimEnd()}-{selectedZone.availability.access.closing.TrimStart().TrimEnd()}{selectedZone.availability.access.displayMessage}";

            string durationList = "Durations: ";
            // Three durations "1hr", "2hr" and "3hr" give "Durations: 1hr/2hr/3hr"; with none, the
            // text is "see local signage" alone, without the prefix.
            if (selectedZone.availability.durations.Count > 0)
            {
                for (int i = 0; i < selectedZone.availability.durations.Count; i++)
                {
                    durationList += selectedZone.availability.durations[i].description;
                    if (i < selectedZone.availability.durations.Count - 1)
                        durationList += "/";
                }
            }
            else
                durationList = "see local signage";
            Durations = durationList;

            previousPin = args.Pin;
        }

        /// <summary>
        /// Does nothing until a tap has matched a zone; otherwise it pushes the parking page with
        /// that zone and cityID.
        /// </summary>
        async Task NavigateToParkingPage()
        {
            if (selectedZone == null)
                return;

            await Navigation.PushAsync(new Pages.ParkVehiclePage1(selectedZone, cityID));
        }
    }
}
