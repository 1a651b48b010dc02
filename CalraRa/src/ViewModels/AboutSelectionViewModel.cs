/*
 * Supplies the about-selection screen with display text for the app name, version and OS version,
 * and with two commands that push the Ireland or Norway about page onto the navigation stack given
 * to the constructor.
 */
using System;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using CalraRa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace CalraRa.ViewModels
{
    public class AboutSelectionViewModel : ViewModelBase
    {
        public String AppVersion {
            get { 
                                  
                // Built fresh from the installed app package's metadata on every read; nothing is
                // cached.
                return $"{Xamarin.Essentials.AppInfo.Name} (v{AppInfo.Version})"; 
                         
            }
        }
        public String DeviceInformation {
            get { 
                return $"{"OS Version - " + DeviceInfo.Version?.ToString()}";
            }
        }
        public AboutSelectionViewModel(INavigation navigation) : base(navigation) {
            Title = AppInfo.Name;
        }


        public ICommand IrelandPageCommand {
            // Each read creates a new Command, and the page push happens only when the bound
            // control executes it.
            get { return new Command(async () => await GoToIreland());
            }
        }
        public ICommand NorwayPageCommand {
            get { return new Command(async () => await GoToNorway());
            }
        }
     

        private async Task GoToIreland() {
            await Navigation.PushAsync(new IrelandAboutPage());
            
        }
        private async Task GoToNorway() {
            await Navigation.PushAsync(new NorwayAboutPage());

        }
    }
}
