/*
 * Code-behind for a compiled-XAML page that binds its controls to an AdditionalVehicleVM, which is
 * given this page's Navigation.
 */
using CalraRa.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdditionalVehicleAddPage : ContentPage
    {
        public AdditionalVehicleAddPage()
        {
            InitializeComponent();
            // Bindings declared in the XAML loaded above resolve against this view model.
            BindingContext = new AdditionalVehicleVM(Navigation);
            Title = "Add Vehicle";
        }
    }
}
