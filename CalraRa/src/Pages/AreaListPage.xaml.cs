/*
 * Shows the view model's area list, loads it when the page appears with no areas, narrows the list
 * as the search text changes, and opens the booking page for a tapped area.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalraRa.ViewModels;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaListPage : ContentPage
    {
        AreaSelectionViewModel vm;

        public AreaListPage()
        {
            InitializeComponent();

            // The view model receives this page's Navigation so it can push pages, and the page
            // keeps the same instance for loading and filtering.
            BindingContext = vm = new AreaSelectionViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading only when the list is empty means that coming back to this page keeps the
            // areas already loaded.
            if (vm.AreasList.Count == 0)
            {
                vm.GetAreasCommand.Execute(false);
            }
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selecteditem = e.CurrentSelection.FirstOrDefault() as AreaSelection;

            // Clearing SelectedItem below raises this event again with an empty selection, and
            // this check returns on that pass. Clearing it also lets the same area be tapped
            // again.
            if (selecteditem == null)
                return;

            ((CollectionView)sender).SelectedItem = null;

            await Navigation.PushAsync(new ReservationBookingPageOne(selecteditem.area));
        }

        void MainSearchBar_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            string keyword = MainSearchBar.Text;

            if (!string.IsNullOrEmpty(keyword))
            {
                // The match ignores case and trims the keyword, and either name may match. For
                // example, " tok" matches a location named "Tokyo".
                cvAreas.ItemsSource = vm.AreasList.Where(x => x.locationName.ToLowerInvariant().Contains(keyword.ToLowerInvariant().Trim()) 
                                                      || x.countryCityName.ToLowerInvariant().Contains(keyword.ToLowerInvariant().Trim()));
            }
            else
            {
                // An empty search box restores the full list.
                cvAreas.ItemsSource = vm.AreasList;
            }


        }
    }
}
