/*
 * Xamarin.Forms page whose constructor builds a view model from the page's navigation and the
 * given area, binds it, then runs its page-load command with false.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;
using CalraRa.Models;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeParkingPage1 : ContentPage
    {
        public BikeParkingPage1(Area area)
        {
            InitializeComponent();

            var vm = new BikeParkingViewModel1(Navigation, area);
            BindingContext = vm;
            vm.OnPageLoadCommand.Execute(false);
        }

    }
}
