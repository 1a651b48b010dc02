/*
 * Decides whether to show a modal app-closure notice and backs the page that displays it.
 * ShowAppClosureHelper fetches the notice through RestService. It pushes AppClosurePage when the
 * server reports success and asks for the notice, limited by the Settings.LastChecked timestamp.
 * ContinueToApp writes the same timestamp and dismisses the modal, and NavigateUrl opens the
 * notice's button link in a browser tinted with the app's Primary colour.
 */
using CalraRa.Pages;
using CalraRa.Shared.Models.AppClosure;
using CalraRa.Shared.Models.AppClosure.Response;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class AppClosureViewModel : ViewModelBase
    {
        private ClosureNote closureInfo = new ClosureNote();

        public ClosureNote ClosureInfo
        {
            get => closureInfo;
            set => SetProperty(ref closureInfo, value);
        }

        public AppClosureViewModel(INavigation navigation) : base(navigation)
        {
            Title = "";
        }

        public AppClosureViewModel(INavigation navigation, AppClosureNotificationResponse responseModel) : base(navigation)
        {
            Title = "";
            // Copies the fetched details into ClosureInfo for binding; responseModel is
            // dereferenced, so it must not be null.
            ClosureInfo = responseModel.details;
        }

        #region Commands

        public ICommand ShowAppClosureCommand { get { return new Command(async () => await ShowAppClosureHelper()); } }

        public ICommand NavigateLinkCommand { get { return new Command(async () => await NavigateUrl()); } }
        public ICommand ContinueToAppCommand { get { return new Command(async () => await ContinueToApp()); } }

        #endregion

        public async Task ContinueToApp() {
            // Stamping the time here restarts the 30-minute window checked in
            // ShowAppClosureHelper, so the notice does not reappear at once after dismissal unless
            // it is locked on screen.
            Settings.LastChecked = DateTime.Now;
            await Navigation.PopModalAsync();
        }
        public async Task NavigateUrl() {
            try {
                BrowserLaunchOptions options = new BrowserLaunchOptions {
                    TitleMode = BrowserTitleMode.Hide,
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    PreferredToolbarColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Primary"]

                };
                await Browser.OpenAsync(ClosureInfo.buttonLink, options);
                
            } catch (Exception ex) {
                // Failures here, including the Primary colour lookup, are reported via CrashError
                // and no navigation happens.
                CrashError(ex);
                return;
            }

        }

        private async Task<AppClosureNotificationResponse> GetAppClosureContent() {
            var responseModel = new AppClosureNotificationResponse();
            try {

                // IsBusy is set for the fetch and cleared when it ends.
                IsBusy = true;

                responseModel = await RestService.Shared.Announcements_GetAppClosureContent();
            } catch (Exception ex) {
                CrashError(ex);
                // On failure the caller gets the default, empty response object instead of an
                // exception.
                return responseModel;
            } finally {
                IsBusy = false;
            }
            return responseModel;
        }
        public async Task ShowAppClosureHelper() {

            var response = await GetAppClosureContent();

            if (response.status.success == true && response.showAppClosureNotification == true)
            {
                Title = response.details.title;
                // Example: last shown at 10:00 and now 10:20 gives 20 minutes, which is below 30,
                // so the page appears only if lockItOnScreen is true; at 10:30 or later it appears
                // and the timestamp moves.
                if ((DateTime.Now.Subtract(Settings.LastChecked)) >= TimeSpan.FromMinutes(30)) {

                    Settings.LastChecked = DateTime.Now;
                    await Navigation.PushModalAsync(new AppClosurePage(response));
                    return;
                } else if (response.details.lockItOnScreen == true) {
                    await Navigation.PushModalAsync(new AppClosurePage(response));
                    return;
                }

            }
        }
    }

}
