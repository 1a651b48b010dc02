/*
 * Exposes two app-wide toggles, each read from Settings when the view model is created and written
 * back to Settings on every set.
 */
using Xamarin.Forms;
using CalraRa.Services;

namespace CalraRa.Shared.ViewModels
{
    public class AppSettingsViewModel : CalraRa.ViewModels.ViewModelBase
    {
        private bool showAds = Settings.ShowAds;
        public bool ShowAds
        {
            get { return showAds; }
            set { 
                SetProperty(ref showAds, value);
                // Written after SetProperty whether or not the value changed.
                Settings.ShowAds = value;
            }
        }

        private bool showMap = Settings.ShowMap;
        public bool ShowMap
        {
            get { return showMap; }
            set { 
                SetProperty(ref showMap, value);
                Settings.ShowMap = value;
            }
        }

        public AppSettingsViewModel() : base(null)
        {
            Title = "App Settings";
        }
    }
}
