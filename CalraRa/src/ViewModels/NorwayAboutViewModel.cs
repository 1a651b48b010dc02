/*
 * Supplies fixed contact details for the Norway about page: the same hours string for all seven
 * days, a phone number and an email. Commands open the dialler and the mail client through the
 * Xamarin.Essentials Launcher. Unlike the Ireland model it has no address, coordinates or map
 * command.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class NorwayAboutViewModel : ViewModelBase
    {
        #region Public Properties
        public String Monday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String Tuesday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }
        
        public String Wednesday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String Thursday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String Friday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String Saturday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String Sunday
        {
            get { return $"{"00.00"} - {"23:59"}"; }
        }

        public String PhoneNumber
        {
            get { return "+47 55501000"; }
        }

        public String SupportEmail
        {
            get { return "rental@lockers.example"; }
        }

        #endregion

        public NorwayAboutViewModel() : base(null) {
            // Navigation is null here; nothing in this class navigates.
            Title = AppInfo.Name + " Norway";
        }

        #region Commands
        public ICommand CallCommand {
            get { return new Command(async () => await Call()); }
        }

        public ICommand EmailCommand {
            get { return new Command(async () => await Email()); }
        }
       
        #endregion

        #region Private Methods
        private async Task<Boolean> Call()
        {

            // The dialled number is a literal separate from PhoneNumber, so edit both; the result
            // is false when no app handles tel:.
            return await Launcher.TryOpenAsync(new Uri($"tel:{"+4755501000"}"));

        }

        private async Task<Boolean> Email()
        {

            // Uses SupportEmail, so the mail target follows that property.
            return await Launcher.TryOpenAsync(new Uri($"mailto:{SupportEmail}"));

        }

           #endregion
    }
}
