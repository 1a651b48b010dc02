/*
 * Displays a list of reservations that a ReservationHistoryViewModel supplies as binding context.
 * Selecting a row opens a ReservationDetailPage for its confirmed reservation ID and then clears
 * the selection. Reservations are fetched on appearing only when the list is empty, and a tap
 * handler is attached on appearing and detached on disappearing.
 */
using System;
using Xamarin.Forms;
using CalraRa.ViewModels;
using CalraRa.Models;

namespace CalraRa.Pages
{
    public partial class ReservationHistoryPage : ContentPage
    {
        ReservationHistoryViewModel vm;

        public ReservationHistoryPage()
        {
            InitializeComponent();
            vm = new ReservationHistoryViewModel(Navigation);
            BindingContext = vm;
            lvReservations.ItemSelected += Lv_ItemSelected;
        }

        async void Lv_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = lvReservations.SelectedItem as ReservationOverview;
            if (item == null)
            {
                return;
            }

            await Navigation.PushAsync(new ReservationDetailPage(item.confirmedReservationID, true, "Pre-Booking Detail"));

            // Clearing the selection lets the same row be chosen again; it raises ItemSelected
            // with null, which the null check above returns on.
            lvReservations.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The matching removal in OnDisappearing keeps repeated appearances from stacking
            // duplicate handlers.
            lvReservations.ItemTapped += ListViewTapped;

            // This is done because after going back to this page, the list becomes empty, and we don't have a way to Refresh without causing flickering of the screen.
            if (vm.reservations.Count == 0)
            {
                vm.GetReservationsCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            lvReservations.ItemTapped -= ListViewTapped;
        }

        void ListViewTapped(object sender, ItemTappedEventArgs e)
        {
            var listView = sender as ListView;

            if (listView == null)
            {
                return;
            }

            listView.SelectedItem = null;
        }
    }
}
