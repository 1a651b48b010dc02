/*
 * Shows transactions from a TransactionViewModel in a list, opens a detail page for the selected
 * row, and loads transactions whenever the page appears with none loaded. An action sheet lets the
 * user pick a period, and the list reloads only when that period's start day differs from the view
 * model's current one. Selection is cleared after navigating and on every tap, so the same row can
 * be opened again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalraRa.ViewModels;
using CalraRa.Models;
using System;
using Acr.UserDialogs;

namespace CalraRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsPage : ContentPage
    {
        TransactionViewModel vm;

        public TransactionsPage()
        {
            InitializeComponent();
            // The view model gets the page's Navigation for its commands, and vm is kept as a
            // field so later handlers can read its list and set its start date.
            BindingContext = vm = new TransactionViewModel(Navigation);

            lvTransactions.ItemSelected += LvTransactions_ItemSelected;
        }

        async void LvTransactions_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below fires this handler again with no selection, so the null
            // check also covers that second call.
            var item = lvTransactions.SelectedItem as Transaction;

            // Not sure why, but this event keeps firing whenever we come back to this page. So, it may be null.
            if (item == null)
                return;

            await Navigation.PushAsync(new TransactionDetailPage(item));

            // ListView doesn't natively deselect.
            lvTransactions.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Attached here and detached in OnDisappearing, so each visit has exactly one
            // subscription rather than one more per return.
            lvTransactions.ItemTapped += ListViewTapped;

            // Get some transactions, if there are none already.
            if (vm.transactions.Count == 0)
                vm.GetTransactionsCommand.Execute(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            lvTransactions.ItemTapped -= ListViewTapped;
        }

        // ListView doesn't natively deselect.
        void ListViewTapped(object sender, ItemTappedEventArgs e)
        {
            if (sender is ListView lv)
            {
                lv.SelectedItem = null;
            }
        }

        // Show filters, if selected, and reaload accordingly.
        async void FilterItem_Clicked(object sender, EventArgs e)
        {
            var result = await UserDialogs.Instance.ActionSheetAsync("Choose Transaction Period", "Cancel", null, cancelToken: default(System.Threading.CancellationToken?), buttons: new string[] { "Last 7 Days (Default)", "1 Month Ago", "3 Months Ago", "6 Months Ago"});
            if (result != null)
            {
                var fromDate = DateTime.Now.AddDays(-7);
                switch (result)
                {
                    case "Last 7 Days (Default)":                        
                        fromDate = DateTime.Now.AddDays(-7);                        
                        break;
                    case "1 Month Ago":                        
                        fromDate = DateTime.Now.AddMonths(-1);
                        break;
                    case "3 Months Ago":                        
                        fromDate = DateTime.Now.AddMonths(-3);
                        break;
                    case "6 Months Ago":                        
                        fromDate = DateTime.Now.AddMonths(-6);
                        break;
                    // Any text other than the four options leaves the filter and list unchanged.
                    default:
                        return;
                }

                // Compares calendar days only. For example, picking the default again on the same
                // day matches the stored day and skips the reload.
                if (DateTime.Compare(vm.fromDate.Date, fromDate.Date) != 0)
                {
                    vm.fromDate = fromDate;
                    vm.GetTransactionsCommand.Execute(false);
                }
            }
        }      
    }
}
