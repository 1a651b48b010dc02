/*
 * Builds a page for a confirmed reservation: the constructor gives the reservation ID, price,
 * area, details and currency symbol to a BookingViewModel3, binds the page to it, then runs its
 * load command.
 */
using CalraRa.Models;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationBookingPage3 : ContentPage
    {
        BookingViewModel3 vm;

        public ReservationBookingPage3(
            long confirmedReservationID,
            decimal totalPrice, 
            int areaID,
            AreaDetails details, 
            string currencySymbol)
        {
            InitializeComponent();

            // The page's Navigation is passed so the view model can move between pages itself.
            vm = new BookingViewModel3(Navigation, confirmedReservationID, totalPrice, areaID, details, currencySymbol);

            BindingContext = vm;

            // Runs after binding, so the loaded values reach the bound controls.
            vm.OnPageLoadCommand.Execute(false);
        }
    }
}
