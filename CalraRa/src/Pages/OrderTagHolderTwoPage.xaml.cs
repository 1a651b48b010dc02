/*
 * Code-behind for a page that creates its view model from contact details, an order item ID and
 * extra text, binds to it, and starts loading address details as soon as the page is built.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using CalraRa.Models;
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderTagHolderTwoPage : ContentPage
    {
        private OrderTagHolderViewModel vm;
        /// <summary>
        /// Falls back to casting BindingContext when vm is unset, and yields null if the context is
        /// another type.
        /// </summary>
        private OrderTagHolderViewModel ViewModel => vm ?? (vm = BindingContext as OrderTagHolderViewModel);

        public OrderTagHolderTwoPage(ContactDetails contactDetails, int orderItemID, string additionalInfo)
        {
            InitializeComponent();
            BindingContext = vm = new OrderTagHolderViewModel(Navigation, contactDetails, orderItemID, additionalInfo);
            // Runs the address-details command right after binding, passing false as its
            // parameter.
            vm.GetAddressDetailsCommand.Execute(false);
        }
    }
}
