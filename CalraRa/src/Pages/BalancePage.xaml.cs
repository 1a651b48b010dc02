/*
 * Code-behind for the balance page, the first detail page after login. Each appearance refreshes
 * the balance, then checks for announcements, waiting for one before starting the other.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BalancePage : ContentPage
    {
        BalanceViewModel vm;

        public BalancePage()
        {
            InitializeComponent();
            vm = new BalanceViewModel(Navigation);
            BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await vm.GetBalance();
            await vm.CheckForAnnouncements();
        }
    }
}
