/*
 * Loads the page's compiled XAML layout, then binds it to a new AboutSelectionViewModel that is
 * given this page's Navigation.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutSelectionPage : ContentPage
    {
        public AboutSelectionPage()
        {
            InitializeComponent();
            BindingContext = new AboutSelectionViewModel(Navigation);
        }
    }
}
