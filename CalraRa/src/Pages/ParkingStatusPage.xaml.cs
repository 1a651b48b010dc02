/*
 * Builds a Xamarin.Forms page bound to a parking status view model created in the constructor, and
 * asks that view model to load whenever the page appears.
 */
using System;
using CalraRa.ViewModels.Parking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkingStatusPage : ContentPage
    {
        private ParkingStatusViewModel vm;

        public ParkingStatusPage()
        {
            InitializeComponent();
            BindingContext = vm = new ParkingStatusViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Called on every appearance, so returning to the page reloads it too.
            await vm.OnPageLoad();
        }
    }
}
