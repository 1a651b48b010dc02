/*
 * Page that creates its view model with its own navigation, binds to it, and runs its
 * account-details command every time it appears.
 */
using CalraRa.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccountDetailsPage : ContentPage
	{
		private AccountDetailsViewModel vm;

		public AccountDetailsPage()
		{
			InitializeComponent();
			BindingContext = vm = new AccountDetailsViewModel(Navigation);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Runs on every appearance, including returns from other pages, so the details load
			// again each time.
			vm.GetAccountDetailsCommand.Execute(false);
		}
	}
}
