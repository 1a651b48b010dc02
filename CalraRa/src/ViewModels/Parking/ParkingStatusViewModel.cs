/*
 * Shows the user's current parking sessions in one list, merging two server sources. OnPageLoad
 * first fetches street sessions through GetParkingStatus, then appends hub sessions converted to
 * the same ParkedDetails shape, and swaps the combined list into the bound collection. The IsBusy
 * check makes overlapping loads return at once, and the refresh command wraps a load in
 * IsRefreshing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.ResponseModels;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels.Parking
{
    /// <summary>
    /// The user's current parking sessions: street parking from Parking/Parked followed by hub
    /// parking from Parking/Status, in one list.
    /// </summary>
    public class ParkingStatusViewModel : ViewModelBase
    {
        public ObservableRangeCollection<ParkedDetails> ParkingStatusCollection { get; set; } = new ObservableRangeCollection<ParkedDetails>();

        string notParkedMessage = "";
        public string NotParkedMessage
        {
            get { return notParkedMessage; }
            set { SetProperty(ref notParkedMessage, value); }
        }

        public ICommand GetParkingStatusCommand => new Command(async () => await OnPageLoadRefresh());

        /// <summary>
        /// Built with no navigation; nothing in this class navigates.
        /// </summary>
        public ParkingStatusViewModel() : base(null)
        {
            Title = "Parking Status";
        }

        async Task OnPageLoadRefresh()
        {
            // IsRefreshing is cleared after the call even when OnPageLoad returned early because
            // another load was already running.
            IsRefreshing = true;
            await OnPageLoad();
            IsRefreshing = false;
        }

        public async Task OnPageLoad()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var response = await GetParkingStatus();
                // A failed street call stops here: the hub is not asked and the list on screen is
                // left as it was.
                if (!response.status.success)
                {
                    UserDialogs.Instance.Alert(response.status.response);
                    return;
                }

                var hubResponse = await RestService.Shared.Hub_Parking_Status();
                // A failed hub call is passed over without a message, leaving just the street
                // sessions.
                if (hubResponse.status.success)
                {
                    foreach (var item in hubResponse.transactions)
                    {
                        // Hub entries are mapped onto the street shape: the vehicle registration
                        // goes into userReference and the end time is written as day/month/year
                        // with 24-hour time.
                        response.parked.Add(new ParkedDetails
                        {
                            userReference = item.vrn,
                            merchantName = item.merchant.merchantName,
                            merchantID = item.merchant.merchantID,
                            zoneName = item.zone.zoneName,
                            zoneID = item.zone.zoneID,
                            expiryTime = item.endDate.ToString("dd/MM/yyyy HH:mm")
                        });
                    }
                }

                ParkingStatusCollection.ReplaceRange(response.parked);
                // The empty message is cleared whenever at least one session came back from either
                // source.
                NotParkedMessage = response.parked.Count == 0 ? "You have no vehicles parked" : "";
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
        /// Street parking sessions only; ParkVehicleTwoViewModel checks these before paying.
        /// </summary>
        public async Task<ParkingStatusResponse> GetParkingStatus()
        {
            // Returned as constructed if the call throws, so callers receive a response object
            // instead of an exception.
            var result = new ParkingStatusResponse();
            try
            {
                result = await RestService.Shared.Parking_GetParkingStatusList();
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            return result;
        }
    }
}
