/*
 * Requests a password-reset email. ResetEmail checks that an address was entered, then sends it
 * trimmed, together with Settings.resetPasswordReturnURI. On success it shows the server's message
 * and then leaves the page. Its bool result tells a caller whether the reset was accepted.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Services;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
	public class ForgotPasswordViewModel : ViewModelBase
	{
        string email = "";
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public ICommand ResetEmailCommand => new Command(async () => await ResetEmail());

        public ForgotPasswordViewModel(INavigation navigation) : base(navigation)
		{   
		}

        public bool isValid(string email)
        {
            if(string.IsNullOrEmpty(email))
            {
                ShowTimedPopupError("email address is required");
                return false;
            }

            return true;
        }

        public async System.Threading.Tasks.Task<bool> ResetEmail()
        {
            if (!isValid(email))
                return false;

            try
            {
                UserDialogs.Instance.ShowLoading(null, MaskType.Black);

                var request = new ResetPasswordRequest()
                {
                    email = email.Trim(),
                    returnURI = Settings.resetPasswordReturnURI
				};
                var dataResult = await RestService.Shared.Customer_ResetAccountPassword(request);

                // With no finally block, the loading mask is hidden here and again in the catch,
                // so it is gone before any alert appears.
                UserDialogs.Instance.HideLoading();

                if (dataResult.success)
                {
                    // Awaiting the alert holds the pop back until the user dismisses it. The pop
                    // is queued on the main thread and not awaited, so true is returned before the
                    // page has closed.
                    await UserDialogs.Instance.AlertAsync(dataResult.response);

					Device.BeginInvokeOnMainThread(async () => {
						await Navigation.PopAsync();
					});

					return true;
                }
                else
                {
                    UserDialogs.Instance.Alert(dataResult.response);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                CrashError(ex);
                return false;
            }
        }
    }
}
