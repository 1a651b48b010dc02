/*
 * Shows a merchant's zones in a list: the constructor binds a new view model and starts loading
 * zones, tapping a zone opens its detail page, and search text filters the list by zone name.
 */
using Acr.UserDialogs;
using CalraRa.Services;
using CalraRa.Shared.HubModels;
using CalraRa.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class HubZoneListPage : ContentPage
	{
        private HubZoneListViewModel vm;
		public HubZoneListPage( HubMerchant model )
		{
			InitializeComponent();
            vm = new HubZoneListViewModel( Navigation, model );
            BindingContext = vm;
            vm.GetZoneListForMerchantCommand.Execute( false );
		}

        async void OnCollectionViewSelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            var zone = e.CurrentSelection.FirstOrDefault() as HubZone;

            // Clearing the selection below raises this handler again with nothing selected, and
            // this return stops a second navigation.
            if ( zone == null )
            {
                return;
            }

            (sender as CollectionView).SelectedItem = null;
            await vm.NavigateZoneDetailPage( zone );
        }

        private void searchBar_TextChanged( object sender, TextChangedEventArgs e )
        {
            var keyword = e.NewTextValue;
            if (!string.IsNullOrEmpty(keyword))
            {
                // Matching ignores case and trims only the keyword, so " North" matches "north
                // zone"; a whitespace-only keyword trims to empty and matches every zone.
                cvZones.ItemsSource = vm.ZonesCollection.Where(x => x.zoneName.ToLowerInvariant().Contains(keyword.ToLowerInvariant().Trim()));
            }
            else
            {
                cvZones.ItemsSource = vm.ZonesCollection;
            }
        }

    }
}
