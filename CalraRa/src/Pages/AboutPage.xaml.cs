/*
 * Code-behind for the About page: it builds the XAML layout, then binds it to a new
 * AboutViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            BindingContext = new AboutViewModel();
        }
    }
}
