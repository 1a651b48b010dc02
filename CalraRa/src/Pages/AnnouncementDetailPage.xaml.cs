/*
 * Shows one announcement by binding the page to a view model built from it, and each time the page
 * appears, reports the announcement as opened unless its opened flag is already set.
 */
using System;
using System.Threading.Tasks;
using CalraRa.Shared.ViewModels;
using CalraRa.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementDetailPage : ContentPage
    {
        AnnouncementViewModel vm;

        public AnnouncementDetailPage(Announcement announcement)
        {
            InitializeComponent();
            vm = new AnnouncementViewModel(announcement);
            BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // ConfigureAwait(false) means anything added after this await may not resume on the UI
            // thread.
            if (!vm.Announcement.opened) { await vm.AnnoucementOpened(vm.Announcement.recordID).ConfigureAwait(false); }
        }
    }
}
