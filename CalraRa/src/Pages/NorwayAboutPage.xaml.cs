/*
 * Builds this page from its compiled XAML, then binds it to its own new NorwayAboutViewModel.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NorwayAboutPage : ContentPage
    {
        NorwayAboutViewModel vm;
        public NorwayAboutPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model and keeps it in vm.
            BindingContext = vm = new NorwayAboutViewModel();
        }
    }
}
