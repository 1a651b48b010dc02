/*
 * Xamarin.Forms page that binds to a view model built with its navigation, asks it to load data
 * each time the page appears, and opens a detail page for a tapped toll tag.
 */
using CalraRa.ViewModels;
using System;
using System.Linq;
using CalraRa.Shared.Models.Tolling;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
        [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffStreetParkingPage : ContentPage
    {
        OffStreetParkingViewModel vm;

        public OffStreetParkingPage()
        {
            InitializeComponent();
            vm = new OffStreetParkingViewModel(Navigation);
            BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returning from the detail page.
            await vm.OnPageLoad();
        }

        async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection below re-raises this event with nothing selected, which
            // returns here; clearing lets the same tag be tapped again.
            if (!(e.CurrentSelection.FirstOrDefault() is CustomTollTagView tollTag))
                return;

            ((CollectionView)sender).SelectedItem = null;
            await Navigation.PushAsync(new ManageTollTagsDetailPage(tollTag));
        }
    }
}
