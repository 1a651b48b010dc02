/*
 * Shows a list of announcements, reloaded from its view model each time the page appears, and
 * opens a detail page for a selected item.
 */
using CalraRa.Cells;
using CalraRa.Shared.Models;
using CalraRa.Shared.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AnnouncementPage : ContentPage
    {
        AnnouncementViewModel vm;
        /// <summary>
        /// Returns the cached view model, or casts BindingContext once and caches it; this gives
        /// null if BindingContext is another type.
        /// </summary>
        AnnouncementViewModel ViewModel => vm ?? (vm = BindingContext as AnnouncementViewModel);

        public AnnouncementPage()
        {
            InitializeComponent();

			BindingContext = vm = new AnnouncementViewModel();

            // Clearing the selection raises ItemSelected again with no item, which the handler's
            // type check ignores.
            lvAnnouncements.ItemTapped += (sender, e) => lvAnnouncements.SelectedItem = null;
            lvAnnouncements.ItemSelected += lvAnnouncements_ItemSelected;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The list load runs on every appearance, so returning from a detail page reloads the
            // list.
            await vm.GetAnnouncements(isListView: true);
        }

        async void lvAnnouncements_ItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            if (!(lvAnnouncements.SelectedItem is Announcement a))
                return;

            await Navigation.PushAsync(new AnnouncementDetailPage(a));
            // Cleared after navigation so the row isn't left highlighted on return.
            lvAnnouncements.SelectedItem = null;
        }
    }
}
