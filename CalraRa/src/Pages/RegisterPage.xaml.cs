/*
 * Code-behind for the registration page: it loads the XAML layout and binds a RegisterViewModel
 * that gets this page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        public RegisterPage()
        {
            InitializeComponent();
            BindingContext = new RegisterViewModel(Navigation);
        }
    }
}
