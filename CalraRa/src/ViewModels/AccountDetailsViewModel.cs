/*
 * Loads, shows and saves the signed-in customer's account details (contact details, marketing
 * opt-in, balance, payment type) plus a country list. GetAccountDetails and GetCountries fetch
 * from RestService.Shared and copy a successful result into the bindable properties; both return
 * at once while IsBusy is set. UpdateCustomerDetails validates mobile and email, saves the contact
 * details, then saves the marketing choice and pushes a StatusPage.
 * UpdateCustomerDetailsInBackground saves the same ContactDetails with no UI. A refused response
 * is shown as an alert, and exceptions go to CrashError or Crashes.TrackError.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Newtonsoft.Json;
using CalraRa.Models;
using CalraRa.Pages;
using CalraRa.ResponseModels;
using CalraRa.Services;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    public class AccountDetailsViewModel : ViewModelBase
    {
        public List<Country> Countries
        {
            get => countries;
            set => SetProperty(ref countries, value);
        }

        /// <summary>
        /// Starts as an empty list, so bindings see no countries rather than null until
        /// GetCountries succeeds.
        /// </summary>
        List<Country> countries = new List<Country>();

        public ContactDetails ContactDetails
        {
            get => contactDetails;
            set => SetProperty(ref contactDetails, value);
        }

        /// <summary>
        /// Starts as an empty ContactDetails, so UpdateCustomerDetails can read mobile and email
        /// before any load. GetAccountDetails replaces the whole object with the server's.
        /// </summary>
        ContactDetails contactDetails = new ContactDetails();

        public string MarketingMsg
        {
            get => marketingMsg;
            set => SetProperty(ref marketingMsg, value);
        }

        string marketingMsg = "I would like to receive notifications about Offers and Promotions";

        public bool AcceptsMarketing
        {
            get => acceptsMarketing;
            set => SetProperty(ref acceptsMarketing, value);
        }

        bool acceptsMarketing = false;

        public bool ShowMarketing
        {
            get => showMarketing;
            set => SetProperty(ref showMarketing, value);
        }

        bool showMarketing = true;

        public decimal Balance
        {
            get => balance;
            set => SetProperty(ref balance, value);
        }

        decimal balance;

        public string PaymentType
        {
            get => paymentType;
            set => SetProperty(ref paymentType, value);
        }

        /// <summary>
        /// Shown until GetAccountDetails copies paymentInfo.paymentType from a successful response.
        /// </summary>
        string paymentType = "N/A";

        public AccountDetailsViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Account Details";
        }

        public AccountDetailsViewModel() : base(null)
        {
            Title = "Account Details";
        }

        /// <summary>
        /// Each read of these properties builds a new Command, so no command instance is shared
        /// between bindings.
        /// </summary>
        public ICommand GetAccountDetailsCommand => new Command(async () => await GetAccountDetails());

        public ICommand UpdateAccountDetailsCommand => new Command(async () => await UpdateCustomerDetails());

        public ICommand GetCountriesCommand => new Command(async () => await GetCountries());

        /// <summary>
        /// Returns the raw response so callers can check its status themselves. While IsBusy is set
        /// it returns an empty LoginResponse without calling the server. After an exception it
        /// returns whatever dataResult held at that point.
        /// </summary>
        public async Task<LoginResponse> GetAccountDetails()
        {
            var dataResult = new LoginResponse();

            if (IsBusy)
                return dataResult;

            try
            { 
                IsBusy = true;

                dataResult = await RestService.Shared.Customer_GetAccountDetails();

                if (dataResult.status.success)
                {
                    // The flag is cleared before ContactDetails is swapped. It therefore reads
                    // false, not an earlier value, until the server's value is assigned just
                    // after.
                    AcceptsMarketing = false;
                    ContactDetails = dataResult.details.contactDetails;
                    AcceptsMarketing = dataResult.details.acceptsMarketing;
                    Balance = (decimal)dataResult.details.balance;
                    PaymentType = dataResult.details.paymentInfo.paymentType;
                }
                else
                    UserDialogs.Instance.Alert(dataResult.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                IsBusy = false;
            }

            return dataResult;
        }

        /// <summary>
        /// Validation runs before the loading mask appears, so an invalid form shows only the popup
        /// error. The marketing preference is saved only after the contact details are accepted.
        /// The StatusPage is pushed even when UpdateMarketing has alerted a failure, because that
        /// method handles its own errors.
        /// </summary>
        async Task UpdateCustomerDetails()
        {
            if (!IsValid(ContactDetails.mobile, ContactDetails.email))
                return;

            try
            {    
                UserDialogs.Instance.ShowLoading("Updating Details...", MaskType.Black);

                // Built from the contactDetails field, the same object that the ContactDetails
                // property returns and that IsValid just checked.
                var request = new UpdateAccountDetails(contactDetails);
                var dataResult = await RestService.Shared.Customer_UpdateAccountDetails(request);

                if (dataResult.success)
                {
                    await UpdateMarketing();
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
                // Runs on every path, including after the StatusPage push or an exception.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Saves ContactDetails without dialogs or navigation, for callers that build this view
        /// model without a page.
        /// </summary>
        public async Task UpdateCustomerDetailsInBackground()
        {
            try
            {
                // The response is not inspected, and exceptions are only reported to App Center,
                // so the caller gets no result either way.
                await RestService.Shared.Customer_UpdateAccountDetails(new UpdateAccountDetails(contactDetails));
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Sends the current AcceptsMarketing value. A refused response raises an alert, but
        /// nothing is returned to the caller.
        /// </summary>
        async Task UpdateMarketing()
        {
            try
            {
                var request = new UpdateMarketingPreferencesRequest { acceptsMarketing = AcceptsMarketing };

                var dataResult = await RestService.Shared.Customer_UpdateMarketingPreferences(request);

                if (!dataResult.success)
                    UserDialogs.Instance.Alert(dataResult.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
        }

        async Task GetCountries()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;

                var dataResult = await RestService.Shared.Customer_GetCountries();

                if (dataResult.status.success)
                {
                    // An empty list in a successful response keeps the Countries already loaded
                    // rather than clearing them.
                    if (dataResult.countries.Count > 0)
                    {
                        Countries = dataResult.countries;
                    }
                }
                else
                    UserDialogs.Instance.Alert(dataResult.status.response);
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

        /// <summary>
        /// Checks mobile before email and reports only the first missing one. A whitespace-only
        /// value counts as present.
        /// </summary>
        public bool IsValid(string mobile, string email)
        {
			if (string.IsNullOrEmpty(mobile))
			{
                ShowTimedPopupError("mobile number is required");
                return false;
            }

            if (string.IsNullOrEmpty(email))
            {
                ShowTimedPopupError("email address is required");
                return false;
            }

            return true;
        }
    }
}
