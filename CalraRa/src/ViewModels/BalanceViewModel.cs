/*
 * Drives a quick-links screen. Each command pushes a different page onto the navigation stack,
 * while GetBalance and CheckForAnnouncements fill the two text properties the screen shows.
 * GetBalance reads the customer's balance from RestService.Shared, formats it as currency and
 * writes it into both Balance and Title. CheckForAnnouncements loads announcements through a
 * separate AnnouncementViewModel and counts the unopened ones. The constructor only sets the
 * title, so a caller has to invoke both loads.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.Pages;
using CalraRa.Services;
using CalraRa.Shared.Models;
using CalraRa.Shared.ViewModels;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class BalanceViewModel : ViewModelBase
    {
        string balance = "";
        public BalanceViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Quick Links";
        }

        public string Balance
        {
            get => balance;
            set => SetProperty(ref balance, value);
        }

        string announcementCountMsg = "";
        public string AnnouncementCountMsg
        {
            get => announcementCountMsg;
            set => SetProperty(ref announcementCountMsg, value);
        }

        /// <summary>
        /// Each read builds a new Command, and each execution builds a new page instance, so pages
        /// are never reused between taps.
        /// </summary>
        public ICommand ParkVehicleCommand => new Command(async () => await Navigation.PushAsync(new ParkingTabsPage()));
        public ICommand OffStreetParkingCommand => new Command(async () => await Navigation.PushAsync(new OffStreetParkingPage()));
        public ICommand PreBookParkingCommand => new Command(async () => await Navigation.PushAsync(new ReservationMapPage()));
        public ICommand NavigateBikeParkingCommand => new Command(async () => await Navigation.PushAsync(new BikeParkingAreaListPage()));
        public ICommand ParkingStatusCommand => new Command(async () => await Navigation.PushAsync(new ParkingStatusPage()));
        public ICommand NavigateTollTagCommand => new Command(async () => await Navigation.PushAsync(new ManageTollTagsPage())); 
        public ICommand NavigateTopupCommand => new Command(async () => await Navigation.PushAsync(new TopupPage()));
        public ICommand AnnouncementCommand => new Command(async () => await Navigation.PushAsync(new AnnouncementPage()));

        public async Task GetBalance()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Customer_GetCustomerBalance();

                if (response.status.success)
                {
                    Balance = Helpers.CurrencyFormatter.OutputToCurrency(response.balance.balance);
                    // Title changes only on success. On failure it keeps its previous text while
                    // Balance becomes N/A.
                    Title = $"Quick Links({Balance})";
                }
                else
                    Balance = "N/A";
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
        /// There is no IsBusy guard or try/catch here, so anything thrown while loading or counting
        /// reaches the caller.
        /// </summary>
        public async Task CheckForAnnouncements()
        {
            AnnouncementViewModel vm = new AnnouncementViewModel();

            await vm.GetAnnouncements(false);

            // Counts entries whose opened flag is false. With five announcements of which two are
            // opened, the message reads (3) Unread Announcements.
            int unRead = vm.announcementList.Where(x => x.opened == false).Count();

            AnnouncementCountMsg = $"({unRead}) Unread Announcements";
        }
    }
}
