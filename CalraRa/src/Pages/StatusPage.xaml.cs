/*
 * Shows a status message with an optional subtitle, hides the back button when shown, and goes
 * home by replacing the app's root page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusPage : ContentPage
    {
        public StatusPage(string msg, string subtitle = "")
        {
            // Must run first, because the labels set below are created here.
            InitializeComponent();
            lblTitle.Text = msg;
            lblSubtitle.Text = subtitle;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // remove back navigation
            NavigationPage.SetHasBackButton(this, false);
        }

        private void btnHome_Clicked(object sender, EventArgs e)
        {
            // Replacing the root page drops the old navigation stack instead of popping back.
            App.Current.MainPage = new MainPage();
        }
    }
}
