/*
 * Supports a zone-selection map that holds two zone sets and navigates when a zone is chosen.
 * GetAllCalraRaZones and GetAllHubZones fetch zones and cache them in private lists.
 * FindZoneAndNavigate searches those caches, so the fetches must finish before a selection can be
 * found. GetPolygonZoneSettings and GetLastKnownOrCurrentLocation hand their results to the caller
 * without storing them.
 */
using MvvmHelpers;
using CalraRa.Helpers;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.HubModels.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class ParkingMapViewModel : ViewModelBase
    {
        /// <summary>
        /// Only ever read, so ParkVehiclePage1 always receives 0 from this class.
        /// </summary>
        int cityID = 0;
        List<ZoneExtendedDetails> CalraRaZonesList { get; set; } = new List<ZoneExtendedDetails>();
        List<HubZone> HubZonesList { get; set; } = new List<HubZone>();
        public ParkingMapViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Select Zone";
        }

        public async Task<ParkingZonesResponse> GetAllCalraRaZones()
        {
            ParkingZonesResponse response = new ParkingZonesResponse();
            try
            {
                response = await RestService.Shared.Parking_GetAllParkingZones();

                // Replaced by whatever the response holds, even an empty list.
                CalraRaZonesList = response.zones;
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }
        public async Task<HubZoneListAllResponse> GetAllHubZones()
        {
            HubZoneListAllResponse response = new HubZoneListAllResponse();
            try
            {
                response = await RestService.Shared.Zone_List_All();
                // Unlike the CalraRa list, an empty result keeps the previously cached hub zones.
                if (response.zones.Count > 0)
                {
                    HubZonesList = response.zones;
                }
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }
        public async Task<PolygonZoneSettingsResponse> GetPolygonZoneSettings(int hubZoneID)
        {
            PolygonZoneSettingsResponse response = new PolygonZoneSettingsResponse();
            try
            {
                response = await RestService.Shared.Polgon_Zone_Settings(hubZoneID);
                return response;
            }
            catch (Exception ex)
            {
                CrashError(ex);
                return response;
            }
        }
        /// <summary>
        /// CalraRa zones are searched first: if ID 12 exists in both lists, the CalraRa zone page
        /// opens. An ID found in neither list does nothing.
        /// </summary>
        public async Task FindZoneAndNavigate(int zoneID)
        {
            ZoneExtendedDetails zone = CalraRaZonesList.Where(x => x.zone.zoneID.Equals(zoneID)).FirstOrDefault();
            if (zone != null)
            {
                await Navigation.PushAsync(new ParkVehiclePage1(zone, cityID));
            }
            else
            {
                HubZone hubZone = HubZonesList.Where(x => x.zoneID.Equals(zoneID)).FirstOrDefault();
                if(hubZone != null)
                {
                    await Navigation.PushAsync(new HubParkPage(hubZone.merchant, hubZone));
                }

            }
        }

        public async Task<Xamarin.Essentials.Location> GetLastKnownOrCurrentLocation()
        {
            // Returns null while a lookup is already running, so callers must treat null as "no
            // location this time".
            if (IsBusy)
            {
                return null;
            }
            IsBusy = true;
            // A new GpsHelper is created for each lookup; the location is not cached here.
            GpsHelper gpsHelper = new GpsHelper();
            var location = await gpsHelper.GetLastKnownOrCurrentLocation();
            IsBusy = false;
            return location;
        }
    }
}
