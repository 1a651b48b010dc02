/*
 * Lists bike-parking areas through an AreaSelectionViewModel bound as the page's context, fetching
 * them on first appearance and pushing a BikeParkingPage1 for the tapped area.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.Utility;
using CalraRa.Services;
using CalraRa.Models;
using MvvmHelpers;
using MvvmHelpers.Commands;
using CalraRa.ViewModels;
namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BikeParkingAreaListPage : ContentPage
    {
        AreaSelectionViewModel vm;
        public BikeParkingAreaListPage()
        {
            InitializeComponent();
            vm = new AreaSelectionViewModel(Navigation);
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Fetch only while the list is empty, so returning from a detail page keeps the loaded
            // areas.
            if (vm.AreasList.Count == 0)
            {
                vm.GetAreasCommand.Execute(false);
            }
        }

        async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AreaSelection selectedItem = e.CurrentSelection.FirstOrDefault() as AreaSelection;
            // Clearing SelectedItem below raises this handler again with an empty selection, which
            // returns here.
            if (selectedItem == null)
            {
                return;
            }
            ((CollectionView)sender).SelectedItem = null;
            // Clearing first lets the same area be tapped again.
            await Navigation.PushAsync(new BikeParkingPage1(selectedItem.area));
        }

    }
}
