/*
 * Creates the view model from the reservation, price, area and currency values, makes it the
 * page's binding context, then runs its page-load command once.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;
using CalraRa.Models;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeParkingPage3 : ContentPage
    {
        BikeParkingViewModel3 vm;

        public BikeParkingPage3(long confirmedReservationID, decimal totalPrice, int areaID, AreaDetails details, string currencySymbol)
        {
            InitializeComponent();
            vm = new BikeParkingViewModel3(Navigation, confirmedReservationID, totalPrice, areaID, details, currencySymbol);
            BindingContext = vm;

            // Executed after BindingContext is set, with false as its parameter.
            vm.OnPageLoadCommand.Execute(false);
        }
    }
}
