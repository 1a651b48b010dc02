/*
 * Shows a parking payment screen bound to a view model built from the merchant, zone, price,
 * vehicle registration, duration and currency passed in. Picking a payment option runs the view
 * model's stored-credit payment command, with the list disabled around the call.
 */
using System.Linq;
using FontAwesome;
using CalraRa.Shared.Models.Payment;
using CalraRa.ViewModels.Hub;
using CalraRa.Shared.HubModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Hub
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubParkPaymentPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and used both as the BindingContext and by the selection
        /// handler, so both work on one instance.
        /// </summary>
        private HubParkingPaymentViewModel vm;

        public HubParkPaymentPage(HubMerchant hubMerchant, HubZone hubZone, HubParkingPrice hubParkingPrice, string vrn, int parkingDuration, string durationType, HubCurrency currency)
        {
            InitializeComponent();

            vm = new HubParkingPaymentViewModel(Navigation, hubMerchant, hubZone, hubParkingPrice, vrn, parkingDuration, durationType, currency);
            BindingContext = vm;
        }

        private void cvPaymentOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing SelectedItem re-fires SelectionChanged with an empty selection; this check
            // makes that second call return without paying or touching the list.
            if (!(e.CurrentSelection.FirstOrDefault() is CustomPaymentOption))
            {
                return;
            }

            ((CollectionView)sender).IsEnabled = false;
            ((CollectionView)sender).SelectedItem = null;

            vm.PayStoredCreditCommand.Execute(null);

            ((CollectionView)sender).IsEnabled = true;
        }
    }
}
