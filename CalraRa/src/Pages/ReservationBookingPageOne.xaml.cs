/*
 * Code-behind for a booking page: it builds a view model from the page's navigation and an area,
 * binds to it, runs its load command, and forwards entry focus to a date-picker command.
 */
using CalraRa.Models;
using CalraRa.Repository;
using CalraRa.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationBookingPageOne : ContentPage
    {
        private BookingViewModel1 vm;

        public ReservationBookingPageOne(Models.Area area)
        {
            InitializeComponent();
            vm = new BookingViewModel1(Navigation, area);
            BindingContext = vm;
            // Runs after BindingContext is set, so bindings already see whatever the load command
            // changes.
            vm.OnPageLoadCommand.Execute(null);
        }

        void Entry_Focused(object sender, FocusEventArgs e)
        {            
            vm.ShowDatePickerCommand.Execute(false);
        }
    }
}
