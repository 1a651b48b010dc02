/*
 * Shows the details of one transaction by binding this page to a view model built from the page's
 * Navigation and that transaction.
 */
using CalraRa.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TransactionDetailPage : ContentPage
	{
		TransactionDetailViewModel vm;

		public TransactionDetailPage(Models.Transaction transaction)
		{
			InitializeComponent();
			BindingContext = vm = new TransactionDetailViewModel(Navigation, transaction);
		}
	}
}
