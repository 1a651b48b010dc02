/*
 * Shows an edit page for one AdditionalVehicle by binding the page's XAML to an
 * AdditionalVehicleVM built from that model and the page's navigation.
 */
using CalraRa.Shared.Models.VehicleManagement;
using CalraRa.Shared.Services.HelperServices;
using CalraRa.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdditionalVehicleEditPage : ContentPage
    {

        public AdditionalVehicleEditPage(AdditionalVehicle model)
        {
            // Builds the controls declared in the XAML, which must exist before code uses them.
            InitializeComponent();



            BindingContext = new AdditionalVehicleVM(Navigation, model);


        }


    }
}
