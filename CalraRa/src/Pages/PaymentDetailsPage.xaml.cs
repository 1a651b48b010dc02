/*
 * Displays payment details through a view model built with this page's navigation and set as
 * binding context, then requests stored cards during construction.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : ContentPage
    {
        private PaymentDetailsViewModel vm;

        public PaymentDetailsPage()
        {
            InitializeComponent();

            vm = new PaymentDetailsViewModel(Navigation);
            BindingContext = vm;

            // Binding context is assigned before this call, so bindings are attached before the
            // stored-cards command runs with argument false.
            vm.GetStoredCardsCommand.Execute(false);
        }
    }
}
