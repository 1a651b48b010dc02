/*
 * Loads the user's roaming hub transactions into a bindable collection and puts their count in the
 * page title. Both commands end in GetHubTransactions, which asks a newly created HubViewModel for
 * the transactions. The refresh path also raises IsRefreshing around that same call so a
 * pull-to-refresh indicator can follow it.
 */
using System;
using System.Windows.Input;
using System.Net.Http;
using Xamarin.Forms;
using CalraRa.Shared.HubModels;
using Newtonsoft.Json;
using System.Threading.Tasks;
using CalraRa.HubModels.Response;
using MvvmHelpers;

namespace CalraRa.ViewModels.Hub
{
    public class HubTransactionViewModel : ViewModelBase
    {
        #region MvvmObservables
        public ObservableRangeCollection<HubTransaction> TransactionCollection { get; set; } = new ObservableRangeCollection<HubTransaction>();
        #endregion

        public HubTransactionViewModel(INavigation navigation) : base(navigation)
        {

        }

        #region ICommands
        public ICommand RefreshTransactionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await RefreshHubTransactions();
                });
            }
        }

        public ICommand GetTransactionsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await GetHubTransactions();
                });
            }
        }
        #endregion

        public async Task RefreshHubTransactions()
        {
            IsRefreshing = true;
            IsBusy = true;
            await GetHubTransactions();
            IsRefreshing = false;
            IsBusy = false;
        }

        public async Task GetHubTransactions()
        {
            IsBusy = true;
            HubViewModel hubViewModel = new HubViewModel(Navigation);
            HubTransactionResponse response = await hubViewModel.GetTransactions();
            // The collection is replaced only when the call succeeds and returns at least one
            // transaction; otherwise the items already shown stay in place.
            if (response.status.success == true && response.transactions.Count > 0)
            {
                TransactionCollection.ReplaceRange(response.transactions);
            }

            IsBusy = false;
            // The count comes from the response rather than the collection, so three returned
            // transactions give "Roaming Transactions (3)".
            Title = $"Roaming Transactions ({response.transactions.Count})";
        }
    }
}
