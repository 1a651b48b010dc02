/*
 * Builds the page's view model with the page's navigation, binds the page to it, then runs the
 * order-items command once during construction.
 */
using CalraRa.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTagHolderPage : ContentPage
    {
        OrderTagHolderViewModel vm;

        public OrderTagHolderPage()
        {
            InitializeComponent();

            BindingContext = vm = new OrderTagHolderViewModel(Navigation);
            // Runs on every construction of the page, with false as the command parameter.
            vm.GetOrderItemsCommand.Execute(false);
        }
    }
}
