/*
 * Hosts the third step of ordering a toll tag. The parameterized constructor builds the view model
 * from the plan, contact, vehicle and payment details passed in, binds it to the page and runs its
 * load command. Tapping a payment option runs the view model command that matches the option's
 * type.
 */
using Acr.UserDialogs;
using CalraRa.Constant;
using CalraRa.Models;
using CalraRa.ViewModels;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class OrderTollTagThreePage : ContentPage
    {
        /// <summary>
        /// Set only by the parameterized constructor and used by the selection handler.
        /// </summary>
        OrderTollTagPageThreeViewModel vm;
        public OrderTollTagThreePage()
        {
            InitializeComponent();
        }

        public OrderTollTagThreePage(string planName, int planID, ContactDetails contactDetails, string vehicleRegistration, int vehicleClassID, string vehicleClassName, bool isOffStreetParking, bool isEV, int accountPaymentTypeID)
        {
            InitializeComponent();
            vm = new OrderTollTagPageThreeViewModel(Navigation, planName, planID, contactDetails, vehicleRegistration, vehicleClassID, vehicleClassName, isOffStreetParking, isEV, accountPaymentTypeID);
            BindingContext = vm;

            vm.OnPageLoadCommand.Execute(false);
        }

        private void cvPaymentOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selection = e.CurrentSelection.FirstOrDefault() as CalraRa.Shared.Models.Payment.CustomPaymentOption;
            // Also catches the extra SelectionChanged raised when the selection is cleared below,
            // since that event has an empty current selection.
            if (selection == null) return;

            // reset the selected item state in case we return to this view
            ((CollectionView)sender).SelectedItem = null;

            // Any option type other than these three does nothing.
            switch (selection.type)
            {
                case CalraRa.Shared.Models.Payment.CustomPaymentOptionType.NewCard:
                    vm.PayNewCardCommand.Execute(false);
                    break;
                case CalraRa.Shared.Models.Payment.CustomPaymentOptionType.StoredCard:
                    vm.PayStoredCardCommand.Execute(false);
                    break;
                case CalraRa.Shared.Models.Payment.CustomPaymentOptionType.StoredCredit:
                    vm.PayStoredCreditCommand.Execute(false);
                    break;
            }
        }
    }
}
