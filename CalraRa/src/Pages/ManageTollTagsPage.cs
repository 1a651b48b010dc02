/*
 * Shows toll tags through a view model that loads on every appearance, and opens a detail page for
 * a tapped tag.
 */
using CalraRa.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ManageTollTagsPage : ContentPage
	{
		private ManageTollTagsViewModel vm;
		public ManageTollTagsPage()
		{
			InitializeComponent();
			BindingContext = vm = new ManageTollTagsViewModel(Navigation);
			
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			await vm.OnPageLoad();
		}

		async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var item = e.CurrentSelection.FirstOrDefault() as Shared.Models.Tolling.CustomTollTagView;
			// Clearing the selection below fires this handler again with nothing selected; this
			// check ends that call, and the same tag can be tapped again later.
			if (item == null)
				return;

			((CollectionView)sender).SelectedItem = null;

			await this.Navigation.PushAsync(new ManageTollTagsDetailPage(item));
		}
	}
}
