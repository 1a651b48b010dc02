/*
 * Code-behind for the login page: it loads the XAML layout and binds a LoginViewModel that gets
 * this page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation);
        }
    }
}
