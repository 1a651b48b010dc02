/*
 * Shows a booking page bound to a view model built from the page's navigation, the chosen product,
 * its name, area details and currency symbol.
 */
using Xamarin.Forms;
using CalraRa.ViewModels;
using CalraRa.Rest;
using CalraRa.Models.Reservation;
using CalraRa.Models;

namespace CalraRa.Pages
{
    public partial class ReservationBookingPage2 : ContentPage
    {
        BookingViewModel2 vm;

        public ReservationBookingPage2(ProductSelectionResponse prod, string productName, AreaDetails details, string currencySymbol)
        {
            InitializeComponent();

            vm = new BookingViewModel2(Navigation, prod, productName, details, currencySymbol);
            BindingContext = vm;

            // Each tap clears the selection, so no ancillary-service row stays highlighted.
            lvAncillaryServices.ItemTapped += (sender, e) =>
            {
                lvAncillaryServices.SelectedItem = null; //de-select the row
            };
        }
    }
}
