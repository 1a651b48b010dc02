/*
 * Page that binds a view model built with its Navigation and asks it to load vehicle classes
 * whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalraRa.ViewModels.Tolling;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateTollTagPage : ContentPage
    {
        ActivateTollTagViewModel vm;

        public ActivateTollTagPage()
        {
            InitializeComponent();

            // Kept in vm so OnAppearing can run its command without casting BindingContext.
            BindingContext = vm = new ActivateTollTagViewModel(Navigation);

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            vm.GetVehicleClassesCommand.Execute(false);
        }


    }


}
