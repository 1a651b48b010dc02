/*
 * Fetches the user's completed pre-bookings and keeps them in a bound collection, with a flag for
 * the empty case. GetReservationsCommand does a single guarded load, and its IsBusy check drops
 * repeat requests while one is running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Lists the user's completed pre-bookings.
    /// </summary>
    public class ReservationHistoryViewModel : ViewModelBase
    {
        bool noReservationsFound;

        public ReservationHistoryViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Pre Booking History";
        }

        /// <summary>
        /// Refilled in place by ReplaceRange, so bindings keep the same collection object.
        /// </summary>
        public ObservableRangeCollection<ReservationOverview> reservations { get; } = new ObservableRangeCollection<ReservationOverview>();

        public bool NoReservationsFound
        {
            get { return noReservationsFound; }
            set { SetProperty(ref noReservationsFound, value); }
        }

        public string NoReservationsFoundMessage => "No Pre-Bookings Found";

        public ICommand GetReservationsCommand => new Command(async () => await GetReservations());

        async Task GetReservations()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                var response = await RestService.Shared.Reservations_GetCompletedReservationsOverview();
                if (response.status.success)
                {
                    reservations.ReplaceRange(response.productsOverview);
                    // Updated only after a successful load; a failure keeps the previous list and
                    // flag and shows the server's message.
                    NoReservationsFound = reservations.Count == 0;
                }
                else
                {
                    UserDialogs.Instance.Alert(response.status.response);
                }
            }

            catch (Exception ex)
            { CrashError(ex); }

            finally
            { IsBusy = false; }
        }
    }
}
