/*
 * On page load, the allowed auto topup amounts are fetched first and their minimum and maximum
 * turned into one line of text, then the user's current amount and threshold are fetched and the
 * current amount is preselected in the picker. Save sends whichever list entry
 * AmountsSelectedIndex points at. A failed amounts request ends the load before the second request
 * is made. A failed current-amount request leaves the index at -1, so Save asks for a choice
 * instead of sending. IsBusy brackets each request and is cleared in finally, early returns
 * included.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Helpers;
using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Shows the current auto topup amount and threshold and saves a new amount picked from the
    /// server's list.
    /// </summary>
    public class AutoTopupPreferenceViewModel : ViewModelBase
    {
        TopupAmounts amounts = new TopupAmounts();
        public TopupAmounts Amounts
        {
            get => amounts;
            set => SetProperty(ref amounts, value);
        }

        /// <summary>
        /// -1 means no amount is chosen, and Save refuses to send while it stays there.
        /// </summary>
        int amountsSelectedIndex = -1;
        public int AmountsSelectedIndex
        {
            get => amountsSelectedIndex;
            set => SetProperty(ref amountsSelectedIndex, value);
        }

        string minMax = "";
        public string MinMax
        {
            get => minMax;
            set => SetProperty(ref minMax, value);
        }

        string amountAndThreshold = "";
        public string AmountAndThreshold
        {
            get => amountAndThreshold;
            set => SetProperty(ref amountAndThreshold, value);
        }

        public ICommand OnPageLoadCommand => new Command(async () => await OnPageLoad());
        public ICommand SaveCommand => new Command(async () => await Save());

        public AutoTopupPreferenceViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Auto Topup";
        }

        async Task OnPageLoad()
        {
            try
            {
                IsBusy = true;

                var amountsResponse = await RestService.Shared.Topup_GetAutoTopupAmounts();
                if (!amountsResponse.status.success)
                {
                    UserDialogs.Instance.Alert(amountsResponse.status.response);
                    // Returning inside the try still runs the finally block, so IsBusy is cleared
                    // on this path too.
                    return;
                }
                Amounts = amountsResponse.topUpAmounts;
                MinMax = $"Minimum amount {CurrencyFormatter.OutputToCurrency(Amounts.minimum)}, maximum amount {CurrencyFormatter.OutputToCurrency(Amounts.maximum)}";

                var current = await RestService.Shared.Topup_GetCurrentAmountAndThresholdForUser();
                if (current.status.success)
                {
                    AmountAndThreshold = $"Current amount {CurrencyFormatter.OutputToCurrency(current.info.autoTopupAmount)}, threshold {CurrencyFormatter.OutputToCurrency(current.info.autoTopupThreshold)}";
                    // IndexOf gives -1 when the current amount is not in the list, for example a
                    // current amount of 15 against a list of 10, 20 and 50, which leaves the
                    // picker empty.
                    AmountsSelectedIndex = Amounts.topUpAmounts.IndexOf(current.info.autoTopupAmount);
                }
                else
                    UserDialogs.Instance.Alert(current.status.response);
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

        async Task Save()
        {
            // Checked before IsBusy is set, so a missing choice never shows the busy state.
            if (AmountsSelectedIndex < 0)
            {
                ShowTimedPopupError("please choose an amount");
                return;
            }

            try
            {
                IsBusy = true;

                // The index refers to Amounts.topUpAmounts, the same list the minimum and maximum
                // text was built from.
                var request = new UpdateAutoTopupAmount { amount = Amounts.topUpAmounts[AmountsSelectedIndex] };
                await ShowStatus(await RestService.Shared.Topup_ChangeAutoTopupAmount(request));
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
