/*
 * Shows a map page with one pin placed from the view model's coordinates and address, rebuilding
 * the pin and recentring the map each time the page appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IrelandAboutPage : ContentPage
    {
        IrelandAboutViewModel vm;

        IrelandAboutViewModel ViewModel => vm ?? (vm = BindingContext as IrelandAboutViewModel);

        public IrelandAboutPage()
        {
            InitializeComponent();
            // The same instance is kept in vm so OnAppearing can read its coordinates and address
            // directly.
            BindingContext = vm = new IrelandAboutViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var position = new Position(vm.Latitude, vm.Longitude);
            var pin = new Pin { Type = PinType.Place, Position = position, Label = "CalraRa HQ", Address = vm.Address1 };

            // OnAppearing runs each time the page is shown, so the pin of the last appearance is
            // cleared first.
            MyMap.Pins.Clear();
            MyMap.Pins.Add(pin);
            // The 0.2-mile radius around the pin sets how far the map zooms in.
            MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.2)));
        }
    }
}
