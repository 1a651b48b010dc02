using System;
using CalraRa.Models;
using CalraRa.Models.Reservation;
using CalraRa.Pages;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// First bike locker step: as the booking's first step, but the rental starts now (on payment)
    /// and the summary is the bike parking page.
    /// </summary>
    public class BikeParkingViewModel1 : BookingViewModel1
    {
        public BikeParkingViewModel1(INavigation navigation, Area _area) : base(navigation, _area)
        {
        }

        protected override DateTime From => DateTime.Now;

        protected override Page SummaryPage(ProductSelectionResponse response, string productName)
        {
            return new BikeParkingPage2(response, productName, details, currencySymbol);
        }
    }
}
