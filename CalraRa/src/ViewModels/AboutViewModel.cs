/*
 * Serves fixed opening hours, contact details, map coordinates and the app's name and version as
 * read-only properties for an About page. Three commands pass the phone number, support email and
 * coordinates to the device's dialer, mail app and map app through Xamarin.Essentials. Each
 * command property builds a new Command every time it is read.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Threading.Tasks;
using CalraRa.Services;

namespace CalraRa.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        const string openTime = "09:00";
        const string closeTime = "17:00";

        public string Monday => $"{openTime} - {closeTime}";
        public string Tuesday => $"{openTime} - {closeTime}";
        public string Wednesday => $"{openTime} - {closeTime}";
        public string Thursday => $"{openTime} - {closeTime}";
        public string Friday => $"{openTime} - {closeTime}";
        /// <summary>
        /// Both parts of the interpolation are the literal "Closed", so weekend days show "Closed -
        /// Closed" and keep the same "open - close" shape as weekdays.
        /// </summary>
        public string Saturday => $"{"Closed"} - {"Closed"}";
        public string Sunday => $"{"Closed"} - {"Closed"}";
        public string Address1 => "Harbourside, Old Mill Quay, Eastbridge";
        public string Address2 => $"{""}{"Northvale"}, {"X00 AB12"}";

        public string PhoneNumber => "+000 00 000000";
        public double Latitude => 52.663169;
        public double Longitude => -8.630659;

        public string SupportEmail => "support@company.example";

        public string AppVersion => $"{AppInfo.Name} (v{AppInfo.Version})";

        public AboutViewModel() : base(null)
        {
            Title = "About";
        }

        public ICommand CallCommand => new Command(() => Call());
        public ICommand EmailCommand => new Command(() => Email());
        public ICommand NavigateCommand => new Command(async () => await ExecuteNavigateCommandAsync());

        /// <summary>
        /// Spaces are removed so the tel: URI has no whitespace, e.g. "+1 2 3" becomes "tel:+123".
        /// </summary>
        void Call() => Launcher.OpenAsync(new Uri($"tel:{PhoneNumber.Replace(" ", "")}"));

        void Email() => Launcher.OpenAsync(new Uri($"mailto:{SupportEmail}"));

        async Task ExecuteNavigateCommandAsync()
        {
            var location = new Location(Latitude, Longitude);
            // Driving mode asks the map app for driving directions to the point, not just a pin.
            var options = new MapLaunchOptions { NavigationMode = NavigationMode.Driving };

            await Map.OpenAsync(location, options);
        }
    }
}
