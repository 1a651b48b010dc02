using CalraRa.Shared.HubModels;
using CalraRa.Shared.Models.Parking;
using CalraRa.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CityListPage : ContentPage
    {
        CityListViewModel vm;

        public CityListPage()
        {
            InitializeComponent();

            BindingContext = vm = new CityListViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loads only when empty, so returning from a zone list keeps the current list.
            if (vm.AreasCollection.Count == 0)
            {
                vm.OnPageLoadCommand.Execute(null);
            }
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(e.CurrentSelection.FirstOrDefault() is CustomCityTwo selectedItem))
                return;

            ((CollectionView)sender).SelectedItem = null;

            // A city entry lists its zones together with those of the merchant of the same name;
            // an entry that is only a merchant lists the merchant's zones.
            var hubMerchant = selectedItem.isHubZone
                ? new HubMerchant { merchantID = selectedItem.hubCity.cityID, merchantName = selectedItem.hubCity.city }
                : new HubMerchant();

            if (selectedItem.isCalraRaZone)
            {
                await Navigation.PushAsync(new ZoneListPage(selectedItem.city.cityID, hubMerchant));
            }
            else
            {
                await Navigation.PushAsync(new HubZoneListPage(hubMerchant));
            }
        }
    }
}
