/*
 * Lets a signed-in user change their password. Three bound fields hold the current, new and
 * confirmation values. UpdateCommand validates them locally before sending the current and new
 * password to RestService.Shared. A successful change pushes a StatusPage with the server's
 * message, a refused one shows that message in an alert, and the loading mask is hidden whatever
 * happens.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.Services;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class EditPasswordViewModel : ViewModelBase
    {
        string currentPassword;
        public string CurrentPassword
        {
            get => currentPassword;
            set => SetProperty(ref currentPassword, value);
        }

        string newPassword;
        public string NewPassword
        {
            get => newPassword;
            set => SetProperty(ref newPassword, value);
        }

        string confirmPassword;
        public string ConfirmPassword
        {
            get => confirmPassword;
            set => SetProperty(ref confirmPassword, value);
        }


        public EditPasswordViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Change Password";
        }

        public ICommand UpdateCommand => new Command(async () => await UpdatePassword());

        async Task UpdatePassword()
        {
            if (!IsValid())
                return;

            try
            {
                UserDialogs.Instance.ShowLoading("Updating Password", MaskType.Black);

                // Only the current and new passwords go into the request. The confirmation value
                // is used only by IsValid. No value is trimmed.
                var request = new UpdatePasswordRequest()
                {
                    newPassword = newPassword,
                    oldPassword = currentPassword
                };

                var dataResult = await RestService.Shared.Customer_UpdateAccountPassword(request);
                if(dataResult.success)
                {
                    await Navigation.PushAsync(new StatusPage(dataResult.response,""));
                }
                else
                    UserDialogs.Instance.Alert(dataResult.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, each showing one timed popup.
        /// </summary>
        public bool IsValid()
        {
			if (string.IsNullOrEmpty(currentPassword))
			{
                ShowTimedPopupError("Current Password is required");
                return false;
            }

			if (string.IsNullOrEmpty(newPassword))
			{
                ShowTimedPopupError("New Password is required");
                return false;
            }

			// newPassword is known to be non-empty here, so Equals is never called on null, and a
			// null confirmPassword simply fails the match. The comparison is ordinal and
			// case-sensitive.
			if(!newPassword.Equals(confirmPassword))
			{
				ShowTimedPopupError("New password and confirm password do not match");
				return false;
			}

            return true;
        }
    }
}
