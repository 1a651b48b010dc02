/*
 * Shows one completed reservation's details by loading a web page for the given ID into the
 * Browser view. When not opened from reservation history, it hides the back button and adds a Done
 * item that returns to MainPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationDetailPage : ContentPage
    {
        public ReservationDetailPage(long confirmedReservationID, bool _isReservationHistoryPage, string title = "Pre-Booking Detail")
        {
            InitializeComponent();

            var url = $"https://bookings.example/cpreservations/Reservation/CompletedReservationDetails?completedReservationID={confirmedReservationID}&src=app";
            this.Browser.Source = url;
            this.Title = title;

            // Outside history, hiding the back button leaves Done as the only way off this page.
            if (!_isReservationHistoryPage)
            {
                NavigationPage.SetHasBackButton(this, false);

                var toolbarDone = new ToolbarItem()
                {
                    Text = "Done"
                };

                toolbarDone.Clicked += ToolbarDone_Clicked;
                base.ToolbarItems.Add(toolbarDone);
            }
        }

        private void ToolbarDone_Clicked(object sender, EventArgs e)
        {
            // Replacing the app's MainPage discards the whole navigation stack rather than popping
            // only this page.
            Application.Current.MainPage = new MainPage();
        }
    }
}
