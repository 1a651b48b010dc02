/*
 * Supplies fixed contact details for the Ireland about page: opening hours per weekday, a postal
 * address, phone, email and map coordinates, all returned as literals. Three commands hand these
 * values to the platform through Xamarin.Essentials: a phone dialler, a mail client and the maps
 * app. Nothing is fetched or stored, so changing any detail means editing the literals here.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Windows.Input;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class IrelandAboutViewModel : ViewModelBase
    {
        #region Public Properties
        public String Monday
        {
            get { return $"{"09.00"} - {"17:00"}"; }
        }

        public String Tuesday
        {
            get { return $"{"09.00"} - {"17:00"}"; }
        }

        public String Wednesday
        {
            get { return $"{"09.00"} - {"17:00"}"; }
        }

        public String Thursday
        {
            get { return $"{"09.00"} - {"17:00"}"; }
        }

        public String Friday
        {
            get { return $"{"09.00"} - {"17:00"}"; }
        }

        public String Saturday
        {
            get { return $"{"Closed"} - {"Closed"}"; }
        }

        public String Sunday
        {
            get { return $"{"Closed"} - {"Closed"}"; }
        }

        public String Address1
        {
            get { return $"1 Sample Road, Sampletown, Ireland"; }
        }

        public String Address2
        {
            get { return $"{""}{"Leinster"}, {"A00 B0C0"}"; }
        }

        public String PhoneNumber
        {
            get { return "+353 15550100"; }
        }

        public Double Latitude
        {
            get { return 52.845195; }
        }

        public Double Longitude
        {
            get { return -6.941532; }
        }

        public String SupportEmail
        {
            get { return "info@lockers.example"; }
        }

        #endregion
        /// <summary>
        /// Passes null navigation to the base; nothing in this class navigates.
        /// </summary>
        public IrelandAboutViewModel() : base(null) {
            Title = AppInfo.Name + " Ireland";
        }

        #region Commands
        public ICommand CallCommand {
            get { return new Command(async () => await Call()); }
        }

        public ICommand EmailCommand {
            get { return new Command(async () => await Email()); }
        }

        public ICommand NavigateCommand {
            get { return new Command(async () => await ExecuteNavigateCommandAsync()); }
        }
        #endregion

        #region Private Methods
        private async Task<Boolean> Call()
        {

            // Dials the number written into this URI, not PhoneNumber, so both must be edited
            // together; TryOpenAsync returns false when no app can handle tel:.
            return await Launcher.TryOpenAsync(new Uri($"tel:{"015550100"}"));

        }

        private async Task<Boolean> Email()
        {

            // Builds the mailto: URI from SupportEmail, so the address shown and the one used stay
            // the same.
            return await Launcher.TryOpenAsync(new Uri($"mailto:{SupportEmail}"));

        }

        private async Task ExecuteNavigateCommandAsync()
        {
            var location = new Xamarin.Essentials.Location(Latitude, Longitude);
            // Opens the maps app at the Latitude/Longitude pair with cycling directions requested.
            var options = new MapLaunchOptions { NavigationMode = NavigationMode.Bicycling };

            await Map.OpenAsync(location, options);
        }

        #endregion
    }
}
