/*
 * Fetches the customer's transactions from fromDate up to the moment of the call. It keeps the raw
 * list and a by-day grouping for the page, and sets NoTransactionsFound from the count. Sending a
 * statement is a separate request, and it shows the server's answer text whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using CalraRa.Models;
using CalraRa.RequestModels;
using MvvmHelpers;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Loads the customer's transactions from fromDate until now, grouped by day, and e-mails a
    /// statement on request.
    /// </summary>
    public class TransactionViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced on each successful load; the groups are built from it.
        /// </summary>
        public List<Transaction> transactions = new List<Transaction>();

        /// <summary>
        /// Start of the period shown; the page's filter changes it, the last 7 days by default.
        /// </summary>
        public DateTime fromDate = DateTime.Now.AddDays(-7);

        /// <summary>
        /// Rebuilt completely on each successful load, so stale groups never mix with new ones.
        /// </summary>
        public ObservableRangeCollection<Grouping<string, Transaction>> transactionsGrouped { get; } = new ObservableRangeCollection<Grouping<string, Transaction>>();

        bool noTransactionsFound;
        public bool NoTransactionsFound
        {
            get => noTransactionsFound;
            set => SetProperty(ref noTransactionsFound, value);
        }

        public ICommand GetTransactionsCommand => new Command(async () => await GetTransactions());
        public ICommand SendStatementCommand => new Command(async () => await SendStatement());

        public TransactionViewModel(INavigation navigation) : base(navigation)
        {
            Title = "Transaction History";
        }

        async Task GetTransactions()
        {
            // A second call while one is running is dropped, for example a refresh during a load.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // Cleared first so the empty label hides while loading; after a failed load it
                // stays false.
                NoTransactionsFound = false;

                var response = await RestService.Shared.Transactions_GetCustomerTransactions(new TransactionHistoryRequest { from = fromDate, to = DateTime.Now });
                if (response.status.success)
                {
                    transactions = response.transactions;
                    // Grouped by the day of each transaction (read in the app's culture), in the order the server sends them.
                    transactionsGrouped.ReplaceRange(transactions
                        .GroupBy(t => DateTime.TryParse(t.transactionDateTime, Helpers.CurrencyFormatter.currentCulture, System.Globalization.DateTimeStyles.None, out DateTime d) ? d.ToString("dd MMMM yyyy") : t.transactionDateTime)
                        .Select(g => new Grouping<string, Transaction>(g.Key, g)));
                    // An empty list from the server sets this, so the page shows its empty state
                    // with no groups.
                    NoTransactionsFound = transactions.Count == 0;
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

        async Task SendStatement()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Sending Statement...", MaskType.Black);

                var response = await RestService.Shared.Transactions_SendTransactionStatement(new TransactionStatementRequest());
                // The alert shows the response text for success and failure alike.
                UserDialogs.Instance.Alert(response.response);
            }
            catch (Exception ex)
            {
                CrashError(ex);
            }
            finally
            {
                // Runs even after an exception, so the loading dialog never stays up.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
