using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using Microsoft.AppCenter.Crashes;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class ViewModelBase : BaseViewModel
    {
        protected INavigation Navigation { get; }

        public ViewModelBase(INavigation navigation)
        {
            Navigation = navigation;
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public void CrashError(Exception ex)
        {
            Crashes.TrackError(ex);
            UserDialogs.Instance.Alert("An error has occurred - " + ex.Message);
        }

        public void ShowTimedPopupError(string message)
        {
            // Red toast, shown for 3 seconds.
            UserDialogs.Instance.Toast(new ToastConfig(message)
            {
                Duration = TimeSpan.FromSeconds(3),
                MessageTextColor = System.Drawing.Color.White,
                BackgroundColor = System.Drawing.Color.Red
            });
        }

        /// <summary>
        /// The server's answer: the status page with its text on success, otherwise an alert.
        /// </summary>
        protected async Task ShowStatus(RCResponse response)
        {
            if (response.success)
                await Navigation.PushAsync(new StatusPage(response.response));
            else
                UserDialogs.Instance.Alert(response.response);
        }

        /// <summary>
        /// Sends a request under a loading dialog and shows its answer as ShowStatus does.
        /// </summary>
        protected async Task SendAndShowStatus(string loading, MaskType maskType, Func<Task<RCResponse>> send)
        {
            try
            {
                UserDialogs.Instance.ShowLoading(loading, maskType);
                await ShowStatus(await send());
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
        /// Asks for a new card payment and opens the payment page it redirects to, or alerts the refusal.
        /// </summary>
        protected async Task SendToPaymentGateway(Func<Task<TopupNewCardResponse>> send)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Re-directing to secure payment", MaskType.Clear);

                var response = await send();
                if (response.status.success)
                    await Navigation.PushAsync(new PaymentGatewayPage(response.paymentHandlingRedirectURI, "Secure Payment"));
                else
                    UserDialogs.Instance.Alert(response.status.response);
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
        /// Fetches terms and conditions under a loading dialog and shows them in a modal page.
        /// </summary>
        protected async Task ShowTerms(Func<Task<TermsAndConditionsResponse>> getTerms)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var response = await getTerms();
                if (response.status.success)
                    await Navigation.PushModalAsync(new CustomNavigationPage(new TermsAndConditionsPage(response.text)));
                else
                    UserDialogs.Instance.Alert(response.status.response);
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
    }
}
