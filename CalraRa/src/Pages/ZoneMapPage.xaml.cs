/*
 * Shows a map of parking zones and lets the user open a zone from a pin's info window. The
 * constructor creates the view model and centres the map on a fixed wide region. Each time the
 * page appears, it recentres on the user's location if one is found, and it loads zones only while
 * the map has no pins. Zones come from two sources, loaded one after the other: the first gives
 * one pin per zone, and the second gives a pin for a single-point zone or a polygon plus a pin for
 * a multi-point zone. Every pin stores its zone ID in StyleId, which the info-window handler
 * parses to navigate.
 */
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Models;
using CalraRa.ResponseModels;
using CalraRa.Shared.HubModels.Response;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneMapPage : ContentPage
    {
        /// <summary>
        /// Used for location lookup, zone and polygon-setting requests, and the final navigation to
        /// a zone.
        /// </summary>
        CalraRa.ViewModels.ParkingMapViewModel vm;

        Position position;
        MapSpan mapSpan;

        public ZoneMapPage()
        {
            InitializeComponent();

            // The view model is created before the first map move so that later handlers can rely
            // on vm.
            BindingContext = vm = new CalraRa.ViewModels.ParkingMapViewModel(Navigation);
            MoveMapToDefaultPosition();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so coming back to the page recentres the map on the
            // user again.
            await MoveMapToUsersGPSPosition();
            // Pins stay on the map between appearances, so zones load once; if an earlier load
            // added no pins, the next appearance tries again.
            if (map.Pins.Count == 0)
            {
                await PopulateMapPins();
            }
        }

        async Task PopulateMapPins()
        {
            // The page's own IsBusy wraps both loads, which run in sequence.
            IsBusy = true;

            await PopulateCalraRaPins();
            await PopulateHubPins();

            IsBusy = false;
        }

        void MoveMapToDefaultPosition()
        {
            position = new Position(53.142367, -7.692054);
            // A span of 5 degrees in each direction gives a broad starting view until a GPS
            // position narrows it.
            mapSpan = new MapSpan(position, 5, 5);

            // The region change is posted to the UI thread.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                map.MoveToRegion(mapSpan);
            });
        }

        async Task MoveMapToUsersGPSPosition()
        {
            var location = await vm.GetLastKnownOrCurrentLocation();

            if (location != null)
            {
                var userpostion = new Position(location.Latitude, location.Longitude);
                // A span of 0.01 degrees is about 1.1 km of latitude, a street-level view.
                mapSpan = new MapSpan(userpostion, 0.01, 0.01);

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // The user marker is turned on only once a location has actually been
                    // obtained.
                    map.IsShowingUser = true;
                    map.MoveToRegion(mapSpan);
                });
            }
        }

        async Task PopulateCalraRaPins()
        {
            ParkingZonesResponse response = await vm.GetAllCalraRaZones();

            // When the status is not successful, no pins are added and no message is shown.
            if (response.status.success)
            {
                // A zone passes if at least one coordinate string is non-empty; ValidateLatLng
                // then handles both values.
                var allCalraRaZones = response.zones.Where(x => !string.IsNullOrEmpty(x.location.latitude) || !string.IsNullOrEmpty(x.location.longitude));

                foreach (ZoneExtendedDetails zone in allCalraRaZones)
                {
                    Position position = LocationHelper.ValidateLatLng(zone.location.latitude, zone.location.longitude);
                    // A zero latitude or longitude from ValidateLatLng means no pin; for example,
                    // (53.1, 0) is skipped.
                    if (position.Latitude == 0 || position.Longitude == 0)
                    {
                        continue;
                    }

                    // The Address shows the trimmed hours, so opening "08:00 " and closing " 18:00
                    // " give "Hours: (08:00-18:00)".
                    Pin pin = new Pin()
                    {
                        Position = position,
                        Type = PinType.SearchResult,
                        Label = zone.zone.zoneName,
                        Address = $"Hours: ({zone.availability.access.opening.TrimEnd()}-{zone.availability.access.closing.TrimStart().TrimEnd()})",
                        StyleId = zone.zone.zoneID.ToString()
                    };

                    // All pins share one handler, which tells them apart by StyleId.
                    pin.InfoWindowClicked += InfoWindow_Clicked;

                    map.Pins.Add(pin);
                }
            }
        }

        async Task PopulateHubPins()
        {
            var response = await vm.GetAllHubZones();

            if (response.status.success)
            {
                foreach (var zone in response.zones)
                {
                    // More than one point is drawn as an outlined area, and a single point is
                    // drawn as a pin.
                    if (zone.locationPointList.Count > 1)
                    {
                        // DrawMapPolygon is not awaited, so its settings request runs while the
                        // loop continues, and the polygon may appear after IsBusy is cleared.
                        DrawMapPolygon(zone);
                    }
                    else
                    {
                        // Single point zone, draw pins
                        Position position = LocationHelper.ValidateLatLng(zone.locationPointList[0].latitude.ToString(), zone.locationPointList[0].longitude.ToString());
                        // The numeric coordinates were turned into strings so that the same
                        // ValidateLatLng rule as the other source applies.
                        if (position.Latitude == 0 || position.Longitude == 0)
                        {
                            continue;
                        }

                        Pin pin = new Pin()
                        {
                            Position = position,
                            Type = PinType.SearchResult,
                            Label = zone.zoneName,
                            Address = zone.type.zoneType,
                            StyleId = zone.zoneID.ToString()
                        };

                        pin.InfoWindowClicked += InfoWindow_Clicked;

                        map.Pins.Add(pin);
                    }
                }
            }
        }

        async void DrawMapPolygon(Shared.HubModels.HubZone zone)
        {
            // These gray defaults stay in effect when the settings request is not successful.
            double strokeWidth = 8;
            string strokeColorHex = "#808080";
            string fillColorHex = "#808080"; // gray

            PolygonZoneSettingsResponse polygonResponse = await vm.GetPolygonZoneSettings(zone.zoneID);
            if (polygonResponse.status.success)
            {
                // On success, all three server values replace the defaults together.
                strokeWidth = polygonResponse.polygonZone.strokeWidth;
                strokeColorHex = polygonResponse.polygonZone.strokeColorHex;
                fillColorHex = polygonResponse.polygonZone.fillColorHex;
            }

            var polygon = new Polygon
            {
                StrokeWidth = (float)strokeWidth,
                StrokeColor = Color.FromHex(strokeColorHex),
                FillColor = Color.FromHex(fillColorHex)
            };

            // Add locations to Polygon
            foreach (var item in zone.locationPointList)
            {
                // Vertices are added in list order, and that order sets the outline's shape.
                polygon.Geopath.Add(new Position(item.latitude, item.longitude));
            }

            // Add polygon
            map.MapElements.Add(polygon);

            // Add the neccesary pins
            AddPolygonCenteredPin(zone, polygonResponse);               // draw pin on centered location
        }

        void AddPolygonCenteredPin(Shared.HubModels.HubZone zone, PolygonZoneSettingsResponse r)
        {
            // By default the pin sits on the zone's first point, not on a computed centre; only
            // multi-point zones reach this method.
            string lat = zone.locationPointList.FirstOrDefault().latitude.ToString();
            string lng = zone.locationPointList.FirstOrDefault().longitude.ToString();

            // Check if polygon settings response meant to update the pin position
            if (r.status.success && 
                !string.IsNullOrEmpty(r.polygonZone.centeredPinLocation.latitude) &&
                !string.IsNullOrEmpty(r.polygonZone.centeredPinLocation.longitude))
            {
                // A server-supplied pin location replaces the default only when both its strings
                // are non-empty.
                lat = r.polygonZone.centeredPinLocation.latitude;
                lng = r.polygonZone.centeredPinLocation.longitude;
            }

            Position position = LocationHelper.ValidateLatLng(lat, lng);
            if (position.Latitude == 0 || position.Longitude == 0)
            {
                // The polygon is already on the map, so a zone failing this check keeps its
                // outline but gets no pin.
                return;
            }

            Pin pin = new Pin()
            {
                Position = position,
                Type = PinType.SearchResult,
                Label = zone.zoneName,
                Address = zone.type.zoneType,
                StyleId = zone.zoneID.ToString()
            };

            pin.InfoWindowClicked += InfoWindow_Clicked;

            map.Pins.Add(pin);
        }

        async void InfoWindow_Clicked(object sender, EventArgs e)
        {
            // StyleId holds the zone ID as decimal text, written when the pin was created.
            Pin pin = sender as Pin;

            // Select park tab and zone
            int zoneId = Convert.ToInt32(pin.StyleId);
            // The view model takes over selecting the zone and navigating to it.
            await vm.FindZoneAndNavigate(zoneId);
        }

        async void tbMapType_Clicked(object sender, EventArgs e)
        {
            // The three labels offered here are matched case-insensitively below.
            var action = await UserDialogs.Instance.ActionSheetAsync("Choose Map Type", "Cancel", null, default, new string[]
            {
                    "Hybrid", "Satellite", "Street"
            });

            // Cancel or a null action dismisses the sheet without a choice, so the map type stays
            // as it is.
            if (action != null)
            {
                // Lower-casing the choice makes the match independent of the label's case.
                if (action.ToLower().Equals("hybrid"))
                {
                    map.MapType = MapType.Hybrid;
                }
                else if (action.ToLower().Equals("satellite"))
                {
                    map.MapType = MapType.Satellite;
                }
                else if (action.ToLower().Equals("street")) {
                    map.MapType = MapType.Street;
                }
            }
        }
    }
}
