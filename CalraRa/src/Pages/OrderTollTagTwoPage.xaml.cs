/*
 * Creates the page's view model from its navigation and the chosen plan and parking flag, binds
 * it, then starts loading account details and vehicle classes.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTollTagTwoPage : ContentPage
    {
        public OrderTollTagTwoPage(string planName, int planID, bool offStreetParkingSelected)
        {
            InitializeComponent();

            var viewModel = new OrderTollTagPageTwoViewModel(Navigation, planName, planID, offStreetParkingSelected);
            BindingContext = viewModel;
            // Both commands run after the binding context is set, so the controls are already
            // bound when results arrive; they take no parameter.
            viewModel.GetAccountDetailsCommand.Execute(null);
            viewModel.GetVehicleClassesCommand.Execute(null);
        }
    }
}
