/*
 * Shows one toll tag, binding a view model built from that tag and this page's navigation; vehicle
 * classes load once at construction, and GetAssignedEVTags reruns each time the page appears.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalraRa.Shared.Models.Tolling;
using CalraRa.ViewModels.Tolling;

namespace CalraRa.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ManageTollTagsDetailPage : ContentPage
	{
		ManageTollTagsDetailViewModel vm;

		public ManageTollTagsDetailPage (CustomTollTagView tollTag)
		{
			InitializeComponent ();

			vm = new ManageTollTagsDetailViewModel(this.Navigation, tollTag);

			// Bindings resolve against the view model only after this assignment.
			this.BindingContext = vm;

			// Call to get vehicle classes
			vm.GetVehicleClassesCommand.Execute(false);
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			await vm.GetAssignedEVTags();
		}
	}
}
