/*
 * Drives account removal. The user enters an email twice, agrees to the terms and ticks the
 * unsubscribe option, then confirms a dialog before the request is sent. The terms command loads
 * the terms text from the API and shows it in a modal page. Validation runs after the dialog,
 * inside Unsubscribe, and stops at the first failing rule with a timed popup. A successful request
 * moves on to a status page that shows the server's message.
 */
using System;
using System.Linq;

using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using Xamarin.Forms;
using CalraRa.Services;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using CalraRa.ViewModels;
using Acr.UserDialogs;
using CalraRa.Shared.Models.Unsubscribe;

namespace CalraRa.Shared.ViewModels.Unsubscribe
{
    public class UnsubscribeViewModel : ViewModelBase
    {
        // constructor
        public UnsubscribeViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Unsubscribe";
        }

        // commands
        public ICommand TermsAndConditionsCommand => new Command(async () => await GetTermsandConditions());
        /// <summary>
        /// The confirm dialog comes first; field validation happens only once the user accepts it.
        /// </summary>
        public ICommand UnsubscribeCommand => new Command(async () => await ConfirmAccountRemoval());

        // fields
        private bool agreeTerms;
        /// <summary>
        /// Backs UnsubscribeAccount, the opt-in that isValid requires to be true.
        /// </summary>
        private bool unsubscribeAccount;
        /// <summary>
        /// Both email fields start empty, so isValid rejects them until the user types.
        /// </summary>
        private string email = "";
        private string confirmEmail = "";

        // properties
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }
        public string ConfirmEmail
        {
            get { return confirmEmail; }
            set { SetProperty(ref confirmEmail, value); }
        }
        public bool AgreeTerms
        {
            get { return agreeTerms; }
            set { SetProperty(ref agreeTerms, value); }
        }

        public bool UnsubscribeAccount
        {
            get { return unsubscribeAccount; }
            set { SetProperty(ref unsubscribeAccount, value); }
        }

        // Methods
        private async Task<TermsAndConditionsResponse> GetTermsandConditions()
        {
            // This object is returned as is if the request throws, so the caller gets an empty
            // response rather than null.
            var apiResponse = new TermsAndConditionsResponse();

            // Start
            try
            {
                UserDialogs.Instance.ShowLoading();
                apiResponse = await RestService.Shared.Customer_GetRegisterTermsAndConditions();

                if (apiResponse.status.success)
                {
                    // Wrapped in a navigation page and pushed modally, so the terms screen sits
                    // above the current stack.
                    await Navigation.PushModalAsync(new CustomNavigationPage(new TermsAndConditionsPage(apiResponse.text)));
                }
                else
                {
                    UserDialogs.Instance.Alert(apiResponse.status.response); // warnings, like no rows found
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                // Runs on success, failure and exception, so the loading indicator is always
                // hidden.
                UserDialogs.Instance.HideLoading();
            }

            return apiResponse;
        }
        private async Task Unsubscribe()
        {   
            if (!isValid())
                return;

            try
            {
                UserDialogs.Instance.ShowLoading("Processing Request");
                // Only the first email is sent; confirmEmail serves solely to check that the user
                // typed it the same way twice.
                var unsubscribeAccountRequest = new UnsubscribeUserRequest();
                {
                    unsubscribeAccountRequest.email = email;
                    unsubscribeAccountRequest.agreedTerms = agreeTerms;
                }

                var res = await RestService.Shared.User_Account_UnsubscribeRequest(unsubscribeAccountRequest);
                if (res.success == true)
                {
                    // The status page shows the server's response text, with an empty string as
                    // the second argument.
                    await Navigation.PushAsync(new StatusPage(res.response, ""));
                }
                else
                {
                    UserDialogs.Instance.Alert(res.response);
                }
            }
            catch (Exception e)
            {
                CrashError(e);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        private async Task ConfirmAccountRemoval()
        {
            var unsubscribePrompt = $"Are you sure you wish to unsubscribe from this service?";
            var unsubscribeResult = await UserDialogs.Instance.ConfirmAsync(unsubscribePrompt, "Unsubscribe?");
            if (unsubscribeResult)
            {
                await Unsubscribe();
            }
        }

        public bool isValid()
        {
            if (string.IsNullOrEmpty(email))
            {
                ShowTimedPopupError("Email address is required!");
                return false;
            }
            if (string.IsNullOrEmpty(confirmEmail))
            {
                ShowTimedPopupError("Email address to be verified is required!");
                return false;
            }
            if (!email.ToLowerInvariant().Equals(confirmEmail.ToLowerInvariant()))
            {
                ShowTimedPopupError("The email addresses you entered do not match. Please correct this and try again.");
                return false;
            }
            if (!agreeTerms)
            {
                ShowTimedPopupError("You must agree to the terms and conditions of service in order to unsubscribe / deregister!");
                return false;
            }
            if (!unsubscribeAccount)
            {
                ShowTimedPopupError("In order to proceed you must select the option to 'unsubscribe / deregister' above!");
                return false;
            }
            return true;
        }
    }
}
