/*
 * Builds the zone picker for a city: OnPageLoad, run on page load or by the refresh command,
 * fetches the city's parking zones and, when a merchant is set, appends that merchant's hub zones,
 * each converted to ZoneExtendedDetails with formatted opening and closing times. The merged list
 * fills the bound Zones collection, and its count goes into the title. Both fetch helpers swallow
 * exceptions and show an alert on a non-success status.
 */
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.ResponseModels;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.HubModels.Response;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class ZoneListViewModel : ViewModelBase
    {
        /// <summary>
        /// Sent as a string to the city zones request.
        /// </summary>
        public int cityID { get; set; }
        public MvvmHelpers.ObservableRangeCollection<ZoneExtendedDetails> Zones { get; set; } = new MvvmHelpers.ObservableRangeCollection<ZoneExtendedDetails>();
        public HubMerchant hubMerchant { get; set; }
        //constructors
        public ZoneListViewModel(INavigation navigation, int _cityID, HubMerchant _hubMerchant) : base(navigation)
        {
            Title = "Select Zone";
            cityID = _cityID;
            hubMerchant = _hubMerchant;
        }

        //refresh command
        public ICommand ZoneRefreshCommand =>
        new Command(async () => await OnPageLoad());

        //web service call
        public async Task<ParkingZonesResponse> GetZonesForCity()
        {
            ParkingZonesResponse returnData = new ParkingZonesResponse();
            // On an exception the empty response created above is returned, so the caller still
            // receives an object.
            try
            {
                returnData = await RestService.Shared.Parking_GetParkingZonesForCity(cityID.ToString());
                // A non-success status only triggers an alert; the response is still returned to
                // the caller.
                if (!returnData.status.success)
                    UserDialogs.Instance.Alert(returnData.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            return returnData;
        }
        
        //web service call for merchant
        private async Task<HubZoneDetailResponse> GetZoneListForMerchant()
        {
            HubZoneDetailResponse returnData = new HubZoneDetailResponse();
            try
            {
                // Called only when merchantID is above zero; see OnPageLoad.
                returnData = await RestService.Shared.Zone_Details_Merchant(hubMerchant.merchantID);
                if (!returnData.status.success)
                    UserDialogs.Instance.Alert(returnData.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            return returnData;
        }

        //On Page Load
        public async Task OnPageLoad()
        {
            // Both flags stay set until the merged list has been published below.
            IsBusy = true;
            IsRefreshing = true;
            ParkingZonesResponse response = await GetZonesForCity();
            // Merchant zones are fetched only for a positive ID, so a zero ID leaves just the city
            // zones.
            if (hubMerchant.merchantID > 0)
            {
                HubZoneDetailResponse merchantZones = await GetZoneListForMerchant();
                ZoneExtendedDetails newZone;
                foreach (HubZoneDetail merchZone in merchantZones.zoneDetails)
                {
                    newZone = new ZoneExtendedDetails();
                    newZone.hubZone = merchZone.zone;
                    // Copies the hub zone's name and ID so merchant entries present the same zone
                    // fields as city entries.
                    newZone.zone.zoneName = newZone.hubZone.zoneName;
                    newZone.zone.zoneID = newZone.hubZone.zoneID;
                    newZone.availability = new Availability()
                    {
                        access = new Access()
                        {
                            opening = OperatingHoursHelper(merchZone.operationPeriod.openingHour, merchZone.operationPeriod.openingMinute),
                            closing = OperatingHoursHelper(merchZone.operationPeriod.closingHour, merchZone.operationPeriod.closingMinute)
                        }
                    };
                    // Merchant zones are appended after the city zones in the same list.
                    response.zones.Add(newZone);
                }
            }
            // The count covers city and merchant zones together, e.g. 4 city plus 2 merchant gives
            // "Select Zone (6)".
            Title = $"Select Zone ({response.zones.Count()})";
            // Replaces the whole collection in one call rather than adding items one at a time.
            Zones.ReplaceRange(response.zones);
            IsBusy = false;
            IsRefreshing = false;
        }

        private string OperatingHoursHelper(int hour, int min)
        {
            // The date is fixed so only the time part matters; hour must be 0–23 and min 0–59, or
            // DateTime throws ArgumentOutOfRangeException. Example: 9 and 5 give "9:05 AM" under
            // en-US, since ToShortTimeString follows the current culture.
            var t = new DateTime(2013, 1, 1, hour, min, 0);
            return t.ToShortTimeString();
        }
    }
}
