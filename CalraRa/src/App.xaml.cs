/*
 * Chooses the first page from a stored authentication token, sending users with a token straight
 * to MainPage and others to LoginPage, and starts App Center crash and analytics reporting when
 * the app starts.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using CalraRa.Pages;
using Xamarin.Forms;

namespace CalraRa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the XAML is loaded before MainPage is set.
            KeepUserLoggedIn();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            AddAppCenterAnalytics();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public void AddAppCenterAnalytics()
        {
            // Keys for both platforms go in one semicolon-separated string.
            AppCenter.Start("android=YOUR_ANDROID_APP_SECRET;" + "ios=YOUR_IOS_APP_SECRET", typeof(Crashes), typeof(Analytics));
        }

        private void KeepUserLoggedIn()
        {
            // A null token and an empty token both lead to the login page.
            if (!string.IsNullOrEmpty(Settings.UserAuthenticationToken))
            {
                MainPage = new MainPage();
            }
            else
            {
                MainPage = new CustomNavigationPage(new LoginPage());
            }
        }
    }
}
