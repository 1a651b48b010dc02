/*
 * Lists the parking zones of the one hub merchant given at construction and opens a chosen zone's
 * detail page. GetZoneListForMerchant asks the server for that merchant's zones and replaces
 * ZonesCollection with them. On a failed status it shows the server's message instead. The detail
 * page receives the selected zone together with the stored merchant in one request object.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using MvvmHelpers;
using CalraRa.Shared.HubModels;
using CalraRa.Shared.HubModels.Request;
using CalraRa.Shared.HubModels.Response;
using CalraRa.Pages;
using CalraRa.Shared.Pages;
using CalraRa.Shared.Alerts;
using Acr.UserDialogs;

namespace CalraRa.ViewModels
{
    public class HubZoneListViewModel : ViewModelBase
    {
        #region PROPERTIES
        public ObservableRangeCollection<HubZone> ZonesCollection { get; set; } = new ObservableRangeCollection<HubZone>();
        /// <summary>
        /// Set once by the constructor; its merchantID keys the zone request and the object itself
        /// is passed on in navigation.
        /// </summary>
        HubMerchant HubMerchant { get; set; }
        #endregion

        #region COMMANDS
        public System.Windows.Input.ICommand GetZoneListForMerchantCommand => new Command(async () => await GetZoneListForMerchant());
        public System.Windows.Input.ICommand GetZoneListForMerchantRefreshCommand => new Command(async () => await GetZoneListForMerchantRefresh());
        #endregion

        #region INITIALIZATION
        public HubZoneListViewModel(INavigation navigation, HubMerchant hubMerchant) : base(navigation)
        {
            HubMerchant = hubMerchant;
        }


        #endregion

        #region HELPER METHODS
        /// <summary>
        /// GetZoneListForMerchant already clears IsBusy in its finally block, so the flag is false
        /// before this method clears it again.
        /// </summary>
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

                HubZoneListAllResponse response = await RestService.Shared.Zone_List_MerchantID(HubMerchant.merchantID);
                if (response.status.success)
                {
                    // An empty zone list keeps the rows already shown rather than clearing them.
                    if (response.zones.Count > 0)
                    {
                        ZonesCollection.ReplaceRange(response.zones);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
                // The finally block still runs after this return, so IsBusy is cleared on success,
                // on a failed status and on an exception.
                return;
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
        #endregion

        #region NAVIGATION
        /// <summary>
        /// The stored merchant and the selected zone go together into a new
        /// ParkHubStoredCreditRequest that the detail page is built from.
        /// </summary>
        public async Task NavigateZoneDetailPage(HubZone selectedHubZone)
        {
            await Navigation.PushAsync(new HubZoneDetailPage(new ParkHubStoredCreditRequest { hubMerchant = HubMerchant, hubZone = selectedHubZone }));
        }
        #endregion
    }
}
