/*
 * Code-behind that creates an OrderTollTagViewModel with the page's Navigation, binds it to the
 * page and starts its account-type command with false.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTollTagPage : ContentPage
    {
        public OrderTollTagPage()
        {
            InitializeComponent();
            
            OrderTollTagViewModel mOrderTollTagViewModel = new OrderTollTagViewModel(Navigation);

            BindingContext = mOrderTollTagViewModel;

            mOrderTollTagViewModel.GetAccountTypesCommand.Execute(false);
        }

        /// <summary>
        /// A call with no arguments picks the parameterless constructor above, so this one only
        /// runs when a bool is passed explicitly.
        /// </summary>
        public OrderTollTagPage(bool _isOffStreetParking = false)
        {
            InitializeComponent();

            OrderTollTagViewModel mOrderTollTagViewModel = new OrderTollTagViewModel(Navigation);

            BindingContext = mOrderTollTagViewModel;

            // Set before the command runs, so the flag is already in place if the command reads
            // it.
            mOrderTollTagViewModel.isOffStreetParking = _isOffStreetParking;

            mOrderTollTagViewModel.GetAccountTypesCommand.Execute(false);
        }
    }
}
