/*
 * Loads hub merchants through a HubViewModel when the page is built and binds the list to it, then
 * opens a zone list page for whichever merchant the user taps.
 */
namespace CalraRa.Pages
{
    using CalraRa.Shared.HubModels;
    using CalraRa.ViewModels;
    using System.Linq;
    using Xamarin.Forms;

    public partial class HubMerchantListPage : ContentPage
    {
        HubViewModel vm;

        public HubMerchantListPage()
        {
            InitializeComponent();
            vm = new HubViewModel(Navigation);
            BindingContext = vm;
            vm.GetMerchantsAllCommand.Execute(false);
        }

        async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            HubMerchant currentSelected = e.CurrentSelection.FirstOrDefault() as HubMerchant;

            // Clearing the selection below re-raises this handler with nothing selected, which
            // returns here, and it lets the same merchant be tapped again.
            if (currentSelected == null)
            {
                return;
            }

            ((CollectionView)sender).SelectedItem = null;

            await Navigation.PushAsync(new HubZoneListPage(currentSelected));
        }
    }
}
