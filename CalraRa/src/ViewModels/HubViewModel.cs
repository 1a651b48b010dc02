/*
 * View model for the hub screens. It loads all merchants, the zones of a selected merchant, the
 * details of a selected zone, a parking price and a transaction list, each through
 * RestService.Shared. State is shared through selectedHubStoredCreditInfo: its hubMerchant drives
 * the zone load, and its hubZone drives the detail load and park navigation. Most loads set IsBusy
 * while running and pass exceptions to CrashError. When the server returns an unsuccessful status,
 * its status.response text is shown in an alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmHelpers;
using CalraRa.HubModels.Request;
using CalraRa.HubModels.Response;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.HubModels.Request;
using CalraRa.Shared.HubModels.Response;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class HubViewModel : ViewModelBase
    {
        /// <summary>
        /// ReplaceRange swaps the whole contents in one step, so bound lists see a single update
        /// per load instead of one per item.
        /// </summary>
        public ObservableRangeCollection<HubMerchant> MerchantsCollection { get; set; } = new ObservableRangeCollection<HubMerchant>();
        public ObservableRangeCollection<HubZone> ZonesCollection { get; set; } = new ObservableRangeCollection<HubZone>();
        private HubZoneDetail zoneDetail;
        public HubZoneDetail ZoneDetail
        {
            get { return zoneDetail; }
            set { SetProperty(ref zoneDetail, value); }
        }
        /// <summary>
        /// Must be set before the zone, zone-detail or park-navigation commands run. Zone loading
        /// reads hubMerchant.merchantID, details read hubZone.zoneID, and navigation passes both
        /// objects to HubParkPage.
        /// </summary>
        public ParkHubStoredCreditRequest selectedHubStoredCreditInfo { get; set; }

        public HubViewModel(INavigation navigation) : base(navigation)
        {          
        }

        /// <summary>
        /// Each read of these properties builds a new Command around an async lambda. Errors are
        /// handled inside the called methods rather than by the command.
        /// </summary>
        public ICommand GetMerchantsAllCommand => new Command(async () => { await GetMerchantsListAll(); });
        public ICommand GetMerchantsAllRefreshCommand => new Command(async () => { await GetMerchantsListAllRefresh(); });
        public ICommand GetZoneListForMerchantCommand => new Command(async () => { await GetZoneListForMerchant(); });
        public ICommand GetZoneListForMerchantRefreshCommand => new Command(async () => { await GetZoneListForMerchantRefresh(); });
        public ICommand NavigateParkPageCommand => new Command(async () => { await Navigation.PushAsync(new Pages.HubParkPage(selectedHubStoredCreditInfo.hubMerchant, selectedHubStoredCreditInfo.hubZone)); });

        /// <summary>
        /// Wraps the plain load with IsRefreshing, so a pull-to-refresh indicator stays on until
        /// the merchant request completes.
        /// </summary>
        async Task GetMerchantsListAllRefresh()
        {
            IsRefreshing = true;
            await GetMerchantsListAll();
            IsRefreshing = false;
        }

        /// <summary>
        /// Merchants are replaced without checking a status flag. If the request throws, the caller
        /// gets the empty response created first, not null.
        /// </summary>
        public async Task<HubMerchantListResponse> GetMerchantsListAll()
        {
            var response = new HubMerchantListResponse();
            try
            {
                IsBusy = true;

                response = await RestService.Shared.Merchant_List_All();
                MerchantsCollection.ReplaceRange(response.merchants);
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }

            return response;
        }

        async Task GetZoneListForMerchantRefresh()
        {
            IsBusy = true;
            await GetZoneListForMerchant();
            IsBusy = false;
        }

        async Task GetZoneListForMerchant()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Zone_List_MerchantID(selectedHubStoredCreditInfo.hubMerchant.merchantID);
                if (response.status.success)
                {
                    // An empty zone list leaves the previous ZonesCollection contents in place
                    // rather than clearing them.
                    if (response.zones.Count > 0)
                    {
                        ZonesCollection.ReplaceRange(response.zones);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task GetZoneDetailsForZone()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Zone_Details_Zone(selectedHubStoredCreditInfo.hubZone.zoneID); // zoneID
                if (response.status.success)
                {
                    // Only the first detail entry is kept. An empty list leaves the earlier
                    // ZoneDetail unchanged.
                    if (response.zoneDetails.Count > 0)
                    {
                        ZoneDetail = response.zoneDetails[0];
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike the loads above, this does not touch IsBusy. A failed status is alerted but still
        /// returned, so callers should check status.success before using the price.
        /// </summary>
        public async Task<HubParkingPriceResponse> GetParkingEventPrice(int zoneID, decimal duration)
        {
            var response = new HubParkingPriceResponse();
            try
            {
                var request = new HubParkingPriceRequest {  duration= duration, zoneID = zoneID };
                response = await RestService.Shared.Parking_Event_Price(request);
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            return response;
        }

        public async Task<HubTransactionResponse> GetTransactions()
        {
            var response = new HubTransactionResponse();
            try
            {
                // The request is sent with its default field values, so no filter is passed to
                // Hub_Transaction.
                var request = new HubTransactionRequest();
                response = await RestService.Shared.Hub_Transaction(request);
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            return response;
        }
    }
}
