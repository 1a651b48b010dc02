using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Last bike locker step: contact details, terms and payment, exactly as the booking's last
    /// step.
    /// </summary>
    public class BikeParkingViewModel3 : BookingViewModel3
    {
        public BikeParkingViewModel3(INavigation navigation, long _confirmedReservationID, decimal _totalPrice, int _areaID, AreaDetails _details, string _currencySymbol)
            : base(navigation, _confirmedReservationID, _totalPrice, _areaID, _details, _currencySymbol)
        {
        }
    }
}
