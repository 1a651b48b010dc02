/*
 * Holds what the user enters on the registration form and sends it as one RegisterRequest. The
 * contact details object is fixed for the life of the view model and edited in place. The
 * password, registration, referral code and terms flag sit beside it. Register copies all of them
 * into the request as typed, without trimming.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Backs RegisterPage: the fields RegisterRequest carries and the registration terms.
    /// </summary>
    public class RegisterViewModel : ViewModelBase
    {
        public RegisterViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Register";
        }

        public ContactDetails ContactDetails { get; } = new ContactDetails();
        /// <summary>
        /// Always false; nothing in this class changes it.
        /// </summary>
        public bool ShowMarketing => false;

        string password = "";
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        string vehicleRegistration = "";
        public string VehicleRegistration
        {
            get => vehicleRegistration;
            set => SetProperty(ref vehicleRegistration, value);
        }

        string referralCode = "";
        public string ReferralCode
        {
            get => referralCode;
            set => SetProperty(ref referralCode, value);
        }

        bool agreeTerms;
        public bool AgreeTerms
        {
            get => agreeTerms;
            set => SetProperty(ref agreeTerms, value);
        }

        public ICommand TermsAndConditionsCommand => new Command(async () => await ShowTerms(() => RestService.Shared.Customer_GetRegisterTermsAndConditions()));
        public ICommand RegisterCommand => new Command(async () => await Register());

        public async Task Register()
        {
            // Ignores a second call while a registration is still in flight.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                var response = await RestService.Shared.Customer_Register(new RegisterRequest
                {
                    contactDetails = ContactDetails,
                    password = Password,
                    vrn = VehicleRegistration,
                    referralCode = ReferralCode,
                    agreeToTermsAndConditions = AgreeTerms
                });

                // The server's message is shown for success and failure alike; only a success pops
                // back to the previous page.
                UserDialogs.Instance.Alert(response.status.response);
                if (response.status.success)
                    await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
