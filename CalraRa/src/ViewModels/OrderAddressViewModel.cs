using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// The delivery address of an order page (AddressDetailsView), prefilled from the account.
    /// </summary>
    public class OrderAddressViewModel : ViewModelBase
    {
        ContactDetails contactDetails = new ContactDetails();
        public ContactDetails ContactDetails
        {
            get => contactDetails;
            set => SetProperty(ref contactDetails, value);
        }

        // The address form's marketing switch is not offered when ordering.
        public bool ShowMarketing { get; } = false;
        public bool AcceptsMarketing { get; set; }
        public string MarketingMsg { get; } = "";

        public OrderAddressViewModel(INavigation navigation) : base(navigation)
        {
        }

        /// <summary>
        /// Loads the account's contact details into ContactDetails; loaded reads the rest of the
        /// account details.
        /// </summary>
        protected async Task GetAccountDetails(Action<UserDetails> loaded = null)
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Customer_GetAccountDetails();
                if (response.status.success)
                {
                    ContactDetails = response.details.contactDetails;
                    loaded?.Invoke(response.details);
                }
                else
                    UserDialogs.Instance.Alert(response.status.response);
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
