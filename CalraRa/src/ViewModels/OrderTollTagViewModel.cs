/*
 * Loads the toll tag plans from the server, lets the user open the plans information page in a
 * browser, and passes the chosen plan on to step 2. SelectedIndex indexes AccountTypesList, so
 * GetAccountTypesCommand has to fill the list before a selection can be turned into a plan.
 * NextPage reads the name and ID of that entry along with the car park access flag set by the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Step 1 of ordering a toll tag: pick the tag plan (account type).
    /// </summary>
    public class OrderTollTagViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the page when reached from car park access, so step 2 starts with it on.
        /// </summary>
        public bool isOffStreetParking { get; set; }

        List<TollingAccountTypes> accountTypesList = new List<TollingAccountTypes>();
        public List<TollingAccountTypes> AccountTypesList
        {
            get => accountTypesList;
            set => SetProperty(ref accountTypesList, value);
        }

        /// <summary>
        /// -1 means no plan has been chosen; NextPage stops on it and asks for a plan.
        /// </summary>
        int selectedIndex = -1;
        public int SelectedIndex
        {
            get => selectedIndex;
            set => SetProperty(ref selectedIndex, value);
        }

        public ICommand GetAccountTypesCommand => new Command(async () => await GetAccountTypes());
        public ICommand NavigateURLCommand => new Command(async () => await NavigateURL());
        public ICommand NextPageCommand => new Command(async () => await NextPage());

        public OrderTollTagViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Order Tag";
        }

        async Task GetAccountTypes()
        {
            try
            {
                IsBusy = true;

                var response = await RestService.Shared.Tolling_GetAccountTypes();
                // On failure the server's message is shown and the previous list is kept.
                if (response.status.success)
                    AccountTypesList = response.accountTypes;
                else
                    UserDialogs.Instance.Alert(response.status.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                // Cleared in finally, so a failed or throwing call does not leave the page busy.
                IsBusy = false;
            }
        }

        async Task NavigateURL()
        {
            try
            {
                // The toolbar colour is read from the application's Primary resource; a missing
                // key or a value that is not a Color throws and ends in CrashError.
                var options = new BrowserLaunchOptions
                {
                    TitleMode = BrowserTitleMode.Hide,
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    PreferredToolbarColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["Primary"]
                };
                await Browser.OpenAsync(Settings.tolltagPlansInfoUri, options);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
        }

        async Task NextPage()
        {
            if (SelectedIndex < 0)
            {
                ShowTimedPopupError("please choose a plan");
                return;
            }

            var plan = AccountTypesList[SelectedIndex];
            // The plan's accountType goes on as the plan name and accountTypeID as the plan ID.
            await Navigation.PushAsync(new OrderTollTagTwoPage(plan.accountType, plan.accountTypeID, isOffStreetParking));
        }
    }
}
