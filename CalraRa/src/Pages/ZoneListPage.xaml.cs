/*
 * Shows the zones of one city for a merchant, loads them through the view model the first time the
 * page appears with none loaded, and narrows the list by search text. Tapping a zone opens the hub
 * parking page when both merchant and zone have positive IDs, otherwise the vehicle parking page.
 */
using CalraRa.Models;
using CalraRa.Services;
using CalraRa.Shared.HubModels;
using CalraRa.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneListPage : ContentPage
    {
        ZoneListViewModel vm;

        public ZoneListPage(int cityID, HubMerchant hubMerchant)
        {
            InitializeComponent();

            this.BindingContext = vm = new ZoneListViewModel(Navigation, cityID, hubMerchant);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Loading only while the list is empty avoids reloading on return from a pushed page;
            // an empty result triggers another load next time.
            if (vm.Zones.Count == 0)
            {
                await vm.OnPageLoad();
            }
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(e.CurrentSelection.FirstOrDefault() is ZoneExtendedDetails selectedItem))
                return;

            // Unselect the item
            ((CollectionView)sender).SelectedItem = null;

            if (vm.hubMerchant.merchantID > 0)
            {
                if (selectedItem.hubZone.zoneID > 0)
                {
                    await Navigation.PushAsync(new HubParkPage(vm.hubMerchant, selectedItem.hubZone));
                }
                else
                {
                    await Navigation.PushAsync(new ParkVehiclePage1(selectedItem, vm.cityID));
                }
            }
            else
            {
                await Navigation.PushAsync(new ParkVehiclePage1(selectedItem, vm.cityID));
            }
        }

        private void MainSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var keyword = MainSearchBar.Text;

            if (!string.IsNullOrEmpty(keyword))
            {
                // Only the keyword is trimmed, so a keyword of only spaces becomes empty, matches
                // every zone and shows the full list.
                cvZones.ItemsSource = vm.Zones.Where(x => x.zone.zoneName.ToLower().Contains(keyword.ToLower().Trim()));
            }
            else
            {
                cvZones.ItemsSource = vm.Zones;
            }
        }
    }
}
