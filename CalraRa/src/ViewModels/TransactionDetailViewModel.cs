using CalraRa.Models;
using Xamarin.Forms;

namespace CalraRa.ViewModels
{
    /// <summary>
    /// Shows one transaction picked from the history list.
    /// </summary>
    public class TransactionDetailViewModel : ViewModelBase
    {
        public Transaction Transaction { get; }

        public TransactionDetailViewModel(INavigation navigation, Transaction transaction) : base(navigation)
        {
            Title = "Transaction Detail";
            Transaction = transaction;
        }
    }
}
