/*
 * Third step of reservation booking: builds the page from XAML, binds it to a BookingViewModel3
 * made from the confirmed reservation's details, and starts its load command.
 */
using CalraRa.Models;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationBookingPageThree : ContentPage
    {
        public ReservationBookingPageThree(
            long confirmedReservationID,
            decimal totalPrice,
            int areaID,
            AreaDetails details,
            string currencySymbol)
        {
            InitializeComponent();

            // The page's Navigation is handed over so the view model can navigate from this page.
            BookingViewModel3 viewModel = new BookingViewModel3(Navigation, confirmedReservationID, totalPrice, areaID, details, currencySymbol);
            BindingContext = viewModel;

            // Runs after BindingContext is set, so values the command loads reach the bound
            // controls.
            viewModel.OnPageLoadCommand.Execute(false);
        }

    }
}
