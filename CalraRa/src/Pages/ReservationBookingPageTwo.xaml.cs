/*
 * Xamarin.Forms page that hands the selected product, its name, area details and currency symbol
 * to a BookingViewModel2, together with its own Navigation, and binds its XAML to that view model.
 */
using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationBookingPageTwo : ContentPage
    {
        private BookingViewModel2 vm;

        public ReservationBookingPageTwo(ProductSelectionResponse prod, string productName, AreaDetails details, string currencySymbol)
        {
            InitializeComponent();
            vm = new BookingViewModel2(Navigation, prod, productName, details, currencySymbol);
            // Set after InitializeComponent, so the bindings that the XAML declares resolve
            // against vm.
            BindingContext = vm;
        }
    }
}
