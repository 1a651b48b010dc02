using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.Pages;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Second bike locker step: confirms the selection (no ancillary services) and opens the bike
    /// parking payment page.
    /// </summary>
    public class BikeParkingViewModel2 : BookingViewModel2
    {
        public BikeParkingViewModel2(INavigation navigation, ProductSelectionResponse prod, string productName, AreaDetails _details, string _currencySymbol)
            : base(navigation, prod, productName, _details, _currencySymbol)
        {
        }

        protected override Page PaymentPage(ConfirmSelectionResponse response)
        {
            return new BikeParkingPage3(response.confirmedReservationID, (decimal)response.totalPrice, details.area.areaID, details, currencySymbol);
        }
    }
}
