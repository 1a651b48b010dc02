/*
 * Signs a customer in with email and password. ValidateLogin checks the fields, disables
 * LoginCommand and runs Login. Login posts the trimmed credentials, stores the returned token data
 * in Settings, sends a pending push token and replaces the application's main page. Failures
 * surface as an alert or through CrashError, and the command is re-enabled on every path.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.Services;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Read by LoginCommand's can-execute delegate. Change it only through CanLogin, so the
        /// command is told to re-query.
        /// </summary>
        bool canExecute = true;

        string email = "";
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        string password = "";
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        /// <summary>
        /// Unlike the other commands, this one is created once in the constructor. CanLogin casts
        /// it and calls ChangeCanExecute, which only reaches the view if it is the same instance
        /// the view is bound to.
        /// </summary>
        public ICommand LoginCommand { get; private set; }
        public ICommand RegisterCommand => new Command(async () => await Register());
        public ICommand ForgotPasswordCommand => new Command(async () => await ForgotPassword());

        public LoginViewModel(INavigation navigation) : base(navigation)
        {
            // Prefers Settings.EmailAddress and otherwise falls back to the address that a
            // previous successful Login saved.
            if (!string.IsNullOrEmpty(Settings.EmailAddress))
                Email = Settings.EmailAddress;
            else
                Email = Settings.EncryptedEmailAddress;

            LoginCommand = new Command(async () => await ValidateLogin(), () => canExecute);
        }

        void CanLogin(bool value)
        {
            canExecute = value;
            ((Command)LoginCommand).ChangeCanExecute();
        }

        public async Task ValidateLogin()
        {
            if (!IsValid())
                return;

            // Disabling the command before the request stops repeated taps from starting a second
            // login. Login re-enables it in its finally block.
            CanLogin(false);
            await Login().ConfigureAwait(true);
        }

        public async Task Login()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Logging in", MaskType.Black);

                var request = new LoginRequest
                {
                    loginName = email.Trim(),
                    loginPass = password.Trim()
                };

                var loginResponse = await RestService.Shared.Customer_Token_Login(request);

                if (loginResponse.status.success)
                {
                    // Stores the bare token and the whole tokenResponse as JSON. The email is
                    // saved as typed, not trimmed, and the constructor reads that value back next
                    // time.
                    Settings.UserAuthenticationToken = loginResponse.tokenResponse.token;
                    Settings.ManagementUserTokenClass = Newtonsoft.Json.JsonConvert.SerializeObject(loginResponse.tokenResponse);
                    Settings.EncryptedEmailAddress = email;

                    // The push token is sent before the main page is swapped, so the flow finishes
                    // before the login screen goes away.
                    if (Settings.PushTokenNeedsUpdating)
                    {
                        PushNotificationViewModel sendTokenVM = new PushNotificationViewModel();
                        await sendTokenVM.SendToken();
                    }

                    // Replacing MainPage rather than pushing a page drops the login page from the
                    // navigation stack.
                    Application.Current.MainPage = new MainPage();
                }
                else
                    UserDialogs.Instance.Alert(loginResponse.status.response);
            }
            catch (System.Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                // Runs even after MainPage has been replaced, so this instance's command is
                // re-enabled on every path.
                CanLogin(true);
                UserDialogs.Instance.HideLoading();
            }
        }

        async Task Register()
        {
            await Navigation.PushAsync(new RegisterPage());
        }

        async Task ForgotPassword()
        {
            await Navigation.PushAsync(new ForgotPasswordPage());
        }

        /// <summary>
        /// Checks email before password and reports only the first missing field. The values are
        /// tested before the trimming that Login applies.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(email))
            {
                ShowTimedPopupError("email is required");
                return false;
            }

            if (string.IsNullOrEmpty(password))
            {
                ShowTimedPopupError("password is required");
                return false;
            }

            return true;
        }
    }
}
