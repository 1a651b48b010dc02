/*
 * Builds the page from its compiled XAML, then creates a view model, hands it the page's
 * Navigation object and makes it the page's binding source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;
namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPasswordPage : ContentPage
    {
        ForgotPasswordViewModel vm;

        public ForgotPasswordPage()
        {
            InitializeComponent();
            vm = new ForgotPasswordViewModel(Navigation);
            BindingContext = vm;
        }
    }
}
